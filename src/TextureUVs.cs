/*
 * Holds an array of UV rectangles, null until assigned, serialized with the object.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureUVs
{
    public Rect[] rectUVs = null;
}
