/// <summary>
/// Holds three integer ids or counters and a date-time kept as a string.
/// </summary>
public struct ChatUser
{
	public int		userId;
	public int		menuId;
	public int		remark;
	public int		friendShip;
	public string	presentDttm;
}
