/*
 * Holds one couple history line: a user id, its text and a time kept as a string.
 */
using UnityEngine;

public class CoupleHistory
{
	public int userId;
	public string text;
	public string dttm;
}
