/// <summary>
/// ユーザーの衣装
/// </summary>
public class UserHaveAvatar {

	/// <summary>
	/// アバターID
	/// </summary>
	public int avatarId { get; private set; }

	/// <summary>
	/// 所持数
	/// </summary>
	public int num { get; private set; }

	/// <summary>
	/// Stores the value as given. This class has no clone.
	/// </summary>
	public void setAvatarId( int avatarId ) {
		this.avatarId = avatarId;
	}

	public void setNum( int num ) {
		this.num = num;
	}

}
