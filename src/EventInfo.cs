/*
 * Holds an event definition plus per-crop and per-object entries that each carry an eventId; all
 * three have two generic int parameters and no logic.
 */
using UnityEngine;

public class EventInfo
{
	public int id;
    public EventKind kind;
    public int param0;
	public int param1;
	public string stDttm;
	public string edDttm;
}

public class EventCropInfo
{
    public int eventId;
    public int cropId;
    public int param0;
    public int param1;
}

public class EventObjectInfo
{
    public int eventId;
    public int objectId;
    public int param0;
    public int param1;
}
