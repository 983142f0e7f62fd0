/*
 * Keeps two serializable flags, bgmFlag and seFlag, which are false on a new instance.
 */
using System;

[Serializable]
public class BgmSeSetting
{
    public bool bgmFlag;
    public bool seFlag;
}
