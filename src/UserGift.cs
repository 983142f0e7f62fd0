/// <summary>
///! アイテムのギフト受信情報
///! 
///! 継承(itemData.hppから参照)：それぞれのアイテムの固有情報
/// </summary>
public class UserGift {
	/// <summary>
	/// Public fields that the setters below also write, so either path can change them.
	/// </summary>
	public int idx;             //!< [out]	Idx						ギフトボックスのインデックス
	public int sendUId;     //!< [out]	SendUId					送信者のID
	public ItemKind kind; //!< [out]	Kind					種類
	public int itemId;   //!< [out]	ItemId					対象ID
	public int num;              //!< [out]	Num						個数
	public string explain;  //!< [out]	Explain					説明文
	public string limitDttm; //!< [out]	LimitDttm				有効期限

	public void setIdx( int idx ) {
		this.idx = idx;
	}
	
	public void setSendUId( int sendUId ) {
		this.sendUId = sendUId;
	}
	
	public void setKind( ItemKind kind ) {
		this.kind = kind;
	}

	public void setItemId( int itemId ) {
		this.itemId = itemId;
	}
	
	public void setNum( int num ) {
		this.num = num;
	}
	
	/// <summary>
	/// The lowercase setexplain and setlimitDttm break the naming pattern used by the other
	/// setters.
	/// </summary>
	public void setexplain( string explain ) {
		this.explain = explain;
	}

	/// <summary>
	/// The expiry is kept as the raw string, and nothing here parses or checks it.
	/// </summary>
	public void setlimitDttm( string limitDttm ) {
		this.limitDttm = limitDttm;
	}
}
