/// <summary>
/// Texture size, with M as 0 and S as 1.
/// </summary>
public enum TextureSizeKind : int
{
	M				= 0,
	S				= 1,
}
