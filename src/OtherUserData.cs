/*
 * Holds a user profile with avatar, friend and couple values, plus a bare id and name pair.
 */
using UnityEngine;

public class OtherUserData
{
    public int userId;
    public string name;
    public int level;
    public int marriageLevel;
    public SexEnum sex;
    public int friend;
    public int coupleIdx;
    public UserWearAvatar avatar;
}

public class GoodUserInfo
{
    public int userId;
    public string name;
}
