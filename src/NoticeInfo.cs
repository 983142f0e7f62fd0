/*
 * Holds one notice with a single link, given both an int and a string parameter, and a received
 * value.
 */
using UnityEngine;

public class NoticeInfo
{
    public int id;
    public string title;
    public string text;
    public LinkKind link;
    public int linkParam;
    public string linkParamStr;
    public string stDttm;
    public string edDttm;
    public int received;
}
