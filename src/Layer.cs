/// <summary>
/// Unity layer numbers the GUI puts objects on (the same numbers the code elsewhere writes as
/// literals). GUIDefine.GUILayer uses the same values.
/// </summary>
public enum Layer : int
{
	/// <summary>
	/// Pop-up windows over the friend screens (FriendListPopup and its siblings use 12).
	/// </summary>
	GUI = 12,
	/// <summary>
	/// Unity's built-in "Ignore Raycast" layer: drawn, but never takes a tap, so texts, frames
	/// and the tutorial cursor do not block the buttons under them.
	/// </summary>
	TutorialGUI = 2,
	GUI_2_text = 2,
}
