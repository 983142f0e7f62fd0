/*
 * Holds a farm owner's basic profile; clone returns a new object with all five fields copied, so
 * changing the copy leaves the original intact.
 */
using UnityEngine;

public class FarmOwnerUser
{
    public int userId;
    public string name;
    public int level;
    public SexEnum sex;
    public int houseGrade;

    public FarmOwnerUser clone()
    {
        return new FarmOwnerUser()
        {
            userId = userId,
            name = name,
            level = level,
            sex = sex,
            houseGrade = houseGrade
        };
    }
}
