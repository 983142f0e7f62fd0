/*
 * Holds a farm owner couple's level, which clear resets to zero.
 */
using UnityEngine;

public class FarmOwnerCouple
{
	public int level;

	public void clear()
	{
		level = 0;
	}
}
