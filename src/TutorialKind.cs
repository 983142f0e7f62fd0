/// <summary>
/// Tuto_None is -1, and the steps after it are numbered 0 to 3.
/// </summary>
public enum TutorialKind : int
{
	Tuto_None           = -1,
	Tuto_Friend_Entry	= 0,
	Tuto_BBS_Comment,
	Tuto_Present,
	Tuto_Propose,
}
