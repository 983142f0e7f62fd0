/*
 * Holds four typhoon ints, num, guard, result and use, as plain fields.
 */
using UnityEngine;

public class TyphoonInfo
{
	public int num;
	public int guard;
	public int result;
	public int use;
}
