/// <summary>
/// Three shop age bands, numbered 0 to 2.
/// </summary>
public enum GoldShopAgeKind : int
{
	First				= 0,
	Second				= 1,
	Third				= 2,
}
