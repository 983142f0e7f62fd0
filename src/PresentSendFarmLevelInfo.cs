/// <summary>
/// Holds four ints named crop, obj, avatar and support_item, with no behaviour.
/// </summary>
public class PresentSendFarmLevelInfo
{
	public int crop;
	public int obj;
	public int avatar;
	public int support_item;
}
