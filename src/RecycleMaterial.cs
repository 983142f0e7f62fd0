/*
 * Groups Unity Material, Texture2D and SsAnimation references keyed by item id and kind, by uid
 * and farm type, or by item name and path; nothing here loads or releases them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecycleTexture
{
    public int id;
    public int subId;
    public ItemKind kind;
    public Material mate;
    public Texture2D tex;
}

public class RecycleAnimation
{
    public int uid;
    public FarmType farmType;
    public List<RecycleAnime> animeList;
}

public class RecycleAnime
{
    public string itemName;
    public SsAnimation anime;
}

public class RecycleMateTex
{
    public string itemName;
    public string path;
    public Material mate;
    public Texture2D tex;
}
