/*
 * Holds one divorce record; clear marks it empty with -1 numbers and an empty name.
 */
using UnityEngine;

public class DivorceInfo
{
	public int coupleIdx;
	public int compensation;
	public string exSpouceName;
	
	public DivorceInfo()
	{
		
	}
	
	public void clear()
	{
		coupleIdx = -1;
		compensation = -1;
		exSpouceName = string.Empty;
	}
}
