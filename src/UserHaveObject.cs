/// <summary>
/// ユーザーの所持オブジェ
/// </summary>
public class UserHaveObject {

	/// <summary>
	/// オブジェID
	/// </summary>
	public int objectId { get; private set; }

	/// <summary>
	/// オブジェの数
	/// </summary>
	public int num { get; private set; }
	
	public void setObjectId( int objectId ) {
		this.objectId = objectId;
	}
	
	public void setNum( int num ) {
		this.num = num;
	}
	
	/// <summary>
	/// Copies objectId and num into a new instance; both are ints, so changing the copy through its
	/// setters leaves this object unchanged.
	/// </summary>
	public UserHaveObject clone(){
		UserHaveObject o = new UserHaveObject();
		o.objectId = this.objectId;
		o.num = this.num;
		return o;
	}
}
