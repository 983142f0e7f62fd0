namespace GUIDefine
{
	/// <summary>
	/// Which point of a GUI quad sits at the position it is created at (see
	/// GUI3DTextureBase.setAnchorPosition): Upper/Middle/Lower is the top edge, centre or bottom
	/// edge, Left/Center/Right the left edge, centre or right edge. Same order as
	/// UnityEngine.TextAnchor.
	/// </summary>
	public enum GUIAnchor : int
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}
}
