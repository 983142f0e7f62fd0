/// <summary>
/// Resources folders of the GUI images; an image path is the folder plus the file name, e.g.
/// DataPath.kImageButton + "button_137_0".
/// </summary>
public static class DataPath
{
	public const string kImageParts = "Image/GUI/Parts/";
	public const string kImageButton = "Image/GUI/Button/";
	public const string kImageTab = "Image/GUI/Tab/";
	public const string kImageWindow = "Image/GUI/Window/";
	public const string kImageItem = "Image/GUI/Item/";
}
