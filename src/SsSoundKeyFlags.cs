/*
 * Sound key contents as bit flags, so Note combined with Volume gives 3.
 */
using System;

[Flags]
public enum SsSoundKeyFlags
{
    Note = 1,
    Volume = 2,
    UserData = 4
}
