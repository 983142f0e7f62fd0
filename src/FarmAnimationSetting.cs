/*
 * Stores animationFlag as a serializable int rather than a bool.
 */
using System;

[Serializable]
public class FarmAnimationSetting
{
    public int animationFlag;
}
