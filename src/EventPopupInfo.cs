/*
 * Popup record with three LinkKind slots, each paired with its own int parameter, plus string
 * start and end times.
 */
using UnityEngine;

public class EventPopupInfo
{
	public int id;
	public string title;
	public string text;
	public LinkKind link0;
	public int linkParam0;
	public LinkKind link1;
	public int linkParam1;
	public LinkKind link2;
	public int linkParam2;
	public string stDttm;
	public string edDttm;
}
