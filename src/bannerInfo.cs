/*
 * Holds one banner with an image path, string start and end times, and a LinkKind link with int
 * and string parameters.
 */
using UnityEngine;

public class bannerInfo
{
	public int id;
	public string imagePath;
	public string stDttm;
	public string edDttm;
	public string text;
	public LinkKind link;
	public int linkParam;
	public string linkParamStr;
}
