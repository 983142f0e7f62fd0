namespace GUIDefine
{
	/// <summary>
	/// Pieces of GUI image file names: a button image is "Image/GUI/Button/" + BUTTON_xxx +
	/// tex_cnt0 (released) or tex_cnt1 (pressed), e.g. "button_022_0".
	/// </summary>
	public static class ImageName
	{
		public const string BUTTON_022 = "button_022";
		public const string BUTTON_030 = "button_030";
		public const string BUTTON_031 = "button_031";
		public const string tex_cnt0 = "_0";
		public const string tex_cnt1 = "_1";
	}
}
