/// <summary>
/// ユーザーの所持農作物
/// </summary>
public class UserHaveCrop {

	/// <summary>
	/// 農作物ID
	/// </summary>
	public int cropId { get; private set; }

	/// <summary>
	/// 種の数
	/// </summary>
	public int seedNum { get; private set; }

	/// <summary>
	/// 農作物青ランクの数
	/// </summary>
	public int rankBNum { get; private set; }

	/// <summary>
	/// 農作物赤ランクの数
	/// </summary>
	public int rankANum { get; private set; }

	/// <summary>
	/// ほしい
	/// </summary>
	public int rankSNum { get; private set; }

	/// <summary>
	/// Setters store the value as given; no check keeps the counts at zero or above.
	/// </summary>
	public void setCropId( int cropId ) {
		this.cropId = cropId;
	}

	public void setSeedNum( int seedNum ) {
		this.seedNum = seedNum;
	}

	public void setRankBNum( int rankBNum ) {
		this.rankBNum = rankBNum;
	}

	public void setRankANum( int rankANum ) {
		this.rankANum = rankANum;
	}

	public void setRankSNum( int rankSNum ) {
		this.rankSNum = rankSNum;
	}
	
	/// <summary>
	/// Copies the id and the four counts (seeds plus ranks B, A and S) into a new instance; all are
	/// ints, so later changes to either object do not affect the other.
	/// </summary>
	public UserHaveCrop clone(){
		UserHaveCrop c = new UserHaveCrop();
		c.cropId = cropId;
		c.seedNum = seedNum;
		c.rankBNum = rankBNum;
		c.rankANum = rankANum;
		c.rankSNum = rankSNum;
		
		return c;
	}
}
