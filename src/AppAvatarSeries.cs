/*
 * Holds one avatar series record as plain public fields, serializable so it can be saved and
 * restored whole.
 */
using System;

[Serializable]
public class AppAvatarSeries
{
    public int id;
    public int atr;
    public string name;
}
