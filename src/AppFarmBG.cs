/*
 * Holds one farm background record; its start and end times stay as unparsed strings.
 */
using System;

[Serializable]
public class AppFarmBG
{
	public int id;
	public int kind;
	public string name;
	public string stDttm;
	public string edDttm;
}
