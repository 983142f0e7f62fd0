namespace GUIDefine
{
	/// <summary>
	/// Image index of a button for GUI3DTextureBase.ChangeTexture: 0 released, 1 pressed.
	/// MAX_STATE is the number of states.
	/// </summary>
	public enum TEXTRE_STATE : int
	{
		DEFAULT = 0,
		PUSHED = 1,
		MAX_STATE = 2,
	}
}
