/*
 * Shop tabs, New as 0 and then four item groups numbered 1 to 4.
 */
using System;

public enum ShopTabKind : int
{
	New				= 0,
	Crop			= 1,
	Object			= 2,
	Avatar			= 3,
	Item			= 4,
}
