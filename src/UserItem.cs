/// <summary>
/// ユーザーの便利アイテム
/// </summary>
public class UserItem {

	/// <summary>
	/// アイテムID
	/// </summary>
	public int itemId { get; private set; }

	/// <summary>
	/// 所持数
	/// </summary>
	public int num { get; private set; }

	public void setItemId( int itemId ) {
		this.itemId = itemId;
	}

	public void setNum( int num ) {
		this.num = num;
	}
	
	/// <summary>
	/// A value copy of the item ID and count.
	/// </summary>
	public UserItem clone(){
		UserItem i = new UserItem();
		i.itemId = itemId;
		i.num = num;
		return i;
	}
}
