/*
 * Holds one circle history entry with two generic int parameters and an already flag.
 */
using UnityEngine;

public class CircleHistory
{
	public int idx;
	public int type;
	public int param0;
	public int param1;
	public string text;
	public string dttm;
	public bool alreadyFlag;
}
