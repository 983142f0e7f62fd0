/// <summary>
/// ユーザーの設置オブジェ
/// </summary>
public class UserPutObject {

	/// <summary>
	/// 農場ID
	/// </summary>
	public int fieldId { get; private set; }

	/// <summary>
	/// オブジェID
	/// </summary>
	public int objectId { get; private set; }

	/// <summary>
	/// 反転フラグ
	/// </summary>
	public bool ReversalFlag { get; private set; }

	/// <summary>
	/// Unlike fieldId, objectId and ReversalFlag, w, h and ownerId are public fields with no set
	/// methods, so any caller writes them directly.
	/// </summary>
	public int w;

	public int h;

	public int ownerId;

	public void setFieldId( int fieldId ) {
		this.fieldId = fieldId;
	}
	
	public void setObjectId( int objectId ) {
		this.objectId = objectId;
	}

	public void setReversalFlag( bool ReversalFlag ) {
		this.ReversalFlag = ReversalFlag;
	}
	
	/// <summary>
	/// Copies all six values, including the three public fields, into a new instance; all are int
	/// or bool, so the copy shares no state.
	/// </summary>
	public UserPutObject clone(){
		UserPutObject o = new UserPutObject();
		o.fieldId = this.fieldId;
		o.objectId = this.objectId;
		o.ReversalFlag = this.ReversalFlag;
		o.w = this.w;
		o.h = this.h;
		o.ownerId = this.ownerId;
		return o;
	}
}
