/*
 * Holds one history entry from a sending user with text, a string time and an already flag.
 */
using UnityEngine;

public class UserHistory
{
    public int sendUserId;
    public string text;
    public string dttm;
    public bool alreadyFlag;
}
