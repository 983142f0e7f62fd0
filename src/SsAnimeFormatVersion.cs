/// <summary>
/// Version codes that rise in declaration order, so ordinal comparison matches version order.
/// </summary>
public enum SsAnimeFormatVersion : int
{
	V100 = 0x10070,
	V199 = 0x19900,
	V200 = 0x20000,
	V300 = 0x30000,
	V315 = 0x31500,
	V320 = 0x32000,
	V332 = 0x33200,
	V400 = 0x40000,
}
