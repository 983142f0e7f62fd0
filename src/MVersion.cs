/*
 * Serializable record holding an id, a name and an integer version.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class MVersion
{
	public int id;
	
	public string name;
	
	public int version;
}
