namespace GUIDefine
{
	/// <summary>
	/// Ids given to GUI3DTextBase texts (their first Instantiate argument).
	/// </summary>
	public static class TextKind
	{
		public const int None = 0;
	}
}
