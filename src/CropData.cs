/// <summary>
/// Crop categories, harvester roles, and ranks running from Seed up to S as 0 to 3.
/// </summary>
public enum CropCategoryEnum : int
{
	Vegetable	= 0,
	Fruit		= 1,
	Flower		= 2,
	Couple		= 3,
	Special		= 4,
}

public enum CropHarvestEnum : int
{
	None		= 0,
	Husband		= 1,
	Wife		= 2,
}

public enum CropRankEnum : int
{
	Seed		= 0,
	B			= 1,
	A			= 2,
	S			= 3,
}
