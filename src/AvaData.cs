/// <summary>
/// Integer codes for avatars: 17 part categories, drawing layers, sex and the five base
/// face-and-hair types, which share numbers 0 to 4 with the matching categories.
/// </summary>
public enum AvatarCategoryEnum : int
{
	Face		= 0,
	Eye			= 1,
	Nose		= 2,
	Mouth		= 3,
	Hair		= 4,
	Top			= 5,
	Bottom		= 6,
	Socks		= 7,
	Shoes		= 8,
	Hair_orn	= 9,
	Neck_orn	= 10,
	Rhand_orn	= 11,
	Lhand_orn	= 12,
	Face_orn	= 13,
	Wing		= 14,
	Front		= 15,
	Back		= 16,
	/// <summary>
	/// Back is 16, so Last is 17, the count of categories.
	/// </summary>
	Last
}

public enum AvatarLayerEnum : int
{
	Face		= 0,
	Eye			= 1,
	Nose		= 2,
	Mouse		= 3,
	Hair		= 4,
	/// <summary>
	/// From Tops on, layers step by 5.
	/// </summary>
	Tops		= 10,
	Bottoms		= 15,
	Socks		= 20,
	Shoes		= 25,
	Hair_orn	= 30,
	Neck_orn	= 35,
	Hand_orn_R	= 40,
	Hand_orn_L	= 45,
	Face_orn	= 50,
	Wing		= 55,
	Dress		= 100,
	Costume		= 127,
	/// <summary>
	/// ObjectBg and ObjectFt both equal 120, so they compare equal and cannot be told apart from
	/// the number.
	/// </summary>
	ObjectBg	= 120,
	ObjectFt	= 120
}

public enum AvatarSexEnum : int
{
	None		= 0,
	Man			= 1,
	Woman		= 2,
}

public enum AvatarTypeEnum : int
{
	/// <summary>
	/// None is -1 so that it stays clear of the valid types 0 to 4.
	/// </summary>
	None		=-1,
	Face		= 0,
	Eye			= 1,
	Nose		= 2,
	Mouth		= 3,
	Hair		= 4,
}
