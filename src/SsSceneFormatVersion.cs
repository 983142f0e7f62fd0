/// <summary>
/// Each value packs the major version into bits 16 and up and the minor version into bits 8 to 15,
/// so V315 is 0x30000 plus 0x1500, which gives 0x31500.
/// </summary>
public enum SsSceneFormatVersion : int
{
	V300			= ( 3 << 16 ) | ( 0x00 << 8 ) | ( 0 << 0 ),
	V315			= ( 3 << 16 ) | ( 0x15 << 8 ) | ( 0 << 0 ),
	V320			= ( 3 << 16 ) | ( 0x20 << 8 ) | ( 0 << 0 ),
	V332			= ( 3 << 16 ) | ( 0x32 << 8 ) | ( 0 << 0 ),
}
