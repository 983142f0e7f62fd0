/*
 * Serializable holder for a single version string.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class DebugVersion
{
	public string version;
}
