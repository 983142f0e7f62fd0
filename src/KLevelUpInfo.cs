/*
 * Holds a klevel gain and added friend power; clear resets both to zero.
 */
using UnityEngine;

public class KLevelUpInfo
{
    public int klevel;
    public int addFriendPow;

    //データクリア
    public void clear()
    {
        klevel = 0;
        addFriendPow = 0;
    }
}
