/*
 * Holds a notice list entry with kind as a plain int, plus alreadyFlag and checke.
 */
using UnityEngine;

public class NoticeList
{
    public int id;
    public string title;
    public int kind;
    public string stDttm;
    public string edDttm;
    public bool alreadyFlag;
    public int checke;
}
