/*
 * Wraps a single serializable int named appversion so it can be saved and loaded as an object.
 */
using System;

[Serializable]
public class AppVersionSetting
{
    public int appversion;
}
