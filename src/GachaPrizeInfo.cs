/*
 * Holds a gacha prize with rarity, priority and a string rate, plus a rarity and rate pair.
 */
using UnityEngine;

public class GachaPrizeInfo
{
    public ItemKind kind;
    public int id;
    public int num;
    public Raritykind rarity;
    public int priority;
    public string rate;
    public string newStDttm;
    public string newEdDttm;
    /// <summary>
    /// Returns a new object with all eight fields copied; the strings and enums are immutable, so
    /// the copy is independent.
    /// </summary>
    public GachaPrizeInfo clone()
    {
        return new GachaPrizeInfo()
        {
            kind = kind,
            id = id,
            num = num,
            rarity = rarity, 
            priority = priority, 
            rate = rate, 
            newStDttm = newStDttm, 
            newEdDttm = newEdDttm
        };
    }
};

public class GachaRarityInfo
{
    public string rate;
    public Raritykind rarity;
};
