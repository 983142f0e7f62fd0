namespace GUIDefine
{
	/// <summary>
	/// Layer numbers for GUI objects, the same set as the global Layer enum.
	/// </summary>
	public enum GUILayer : int
	{
		GUI = (int)Layer.GUI,
		/// <summary>
		/// Texts and frames inside a pop-up window: Unity's "Ignore Raycast" layer, so they never
		/// take a tap meant for the list under them.
		/// </summary>
		POPWnd = (int)Layer.GUI_2_text,
	}
}
