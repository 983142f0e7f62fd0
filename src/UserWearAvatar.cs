using System.Collections.Generic;

/// <summary>
/// ユーザーの装着衣装
/// </summary>
public class UserWearAvatar {
	
	/// <summary>
	/// アイテムの装着状況
	/// </summary>
	public List<int> itemIds;

	/// <summary>
	/// CRC
	/// </summary>
	public string hash;

	/// <summary>
	/// シリーズ選択
	/// </summary>
	public List<int> seriesIds;

}
