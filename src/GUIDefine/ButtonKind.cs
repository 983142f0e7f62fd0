namespace GUIDefine
{
	/// <summary>
	/// Ids given to GUI3DTextureBase buttons (their first Instantiate argument). A handler shared
	/// by several buttons tells them apart by gui.id: FriendBless sends it as its "bless" answer
	/// (1 = bless).
	/// </summary>
	public static class ButtonKind
	{
		public const int Common = 0;
		public const int Number = 1;
	}
}
