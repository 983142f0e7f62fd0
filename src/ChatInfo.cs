/*
 * Holds a couple chat participant and one chat log entry; times stay as strings, and avatar is
 * null until assigned.
 */
using UnityEngine;

public class CoupleChatUserData
{
	public int userId;
	public string name;
	public SexEnum sex;
	public string stayDttm;
	public UserWearAvatar avatar;
}

public class CoupleChatLog
{
	public int idx;
	public int userId;
	public BBSStateKind status;
	public string text;
	public string createDttm;
	public int good;
}
