/*
 * Item categories numbered 0 to 5, and item kinds whose numbers have gaps: they run 0 to 11, then
 * 15 and 20.
 */
using System;

public enum ItemCategoryEnum : int
{
	ApRecover		= 0,
	CropGuard		= 1,
	CropAddGrowth	= 2,
	Scarecrow		= 3,
	Amulet			= 4,
	FixRank			= 5,
}

public enum ItemKind : int
{
	Crop				= 0,
	Object				= 1,
	Avatar				= 2,
	Item				= 3,
	Money				= 4,
	Gold				= 5,
	PaidDiamond			= 6,
	GachaTicket			= 7,
	Field 				= 8,
	CropB				= 9,
	CropA				= 10,
	CropS				= 11,
	/// <summary>
	/// ItemSet is 15 and Gold_Chip is 20, so values 12 to 14 and 16 to 19 have no name here.
	/// </summary>
	ItemSet				= 15,
	Gold_Chip			= 20,
}
