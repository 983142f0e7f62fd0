/*
 * Serializable holder for a single integer constVer.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class ConstVersion
{
	public int constVer;
}
