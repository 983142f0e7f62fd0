/*
 * Holds the state of one planted crop: its field and crop ids, growth, water and dryness, warming
 * and its list, withering, harvest state and counts, bird status, care time and rank. Each
 * property except warmBreed has a private setter, so outside code changes values only through the
 * set methods. The constructor gives every property except maxGrowth a zero, false, None or Seed
 * starting value and creates an empty warmBreed; clone returns a copy with its own warmBreed list.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザーが植えている農作物
/// </summary>
public class UserPutCrop {
	/// <summary>
	/// Starts from 0 for the numbers, false for both flags, None for harvest and bird status and
	/// Seed for rank; maxGrowth is not set here and keeps the float default 0.
	/// </summary>
	public UserPutCrop(){
		setFieldId( 0 );
		setCropId( 0 );
		setGrowth( 0 );
		setWater( 0 );
		setDryTime( 0 );
		setWarmFlag( false );
		// Unlike the other properties warmBreed has a public setter, so callers can replace the
		// list; clone enumerates it and throws if it has been set to null.
		warmBreed = new List<float>();
		setWitherFlag( false );
		setHarvest( CropHarvestEnum.None );
		setHarvestNum( 0 );
		setRepeatRem( 0 );
		setBirdStatus( BirdStateEnum.None );
		setCareTime( 0f );
		setFixRank( CropRankEnum.Seed );
	}
	
	/// <summary>
	/// 農場ID
	/// </summary>
	public int fieldId { get; private set; }
	
	/// <summary>
	/// 農作物ID
	/// </summary>
	public int cropId { get; private set; }
	
	/// <summary>
	/// 成長速度（センチ秒）
	/// </summary>
	public float growth { get; private set; }
	
	/// <summary>
	/// 最大成長
	/// </summary>
	public float maxGrowth { get; private set; }
	
	/// <summary>
	/// 水の状態（1~100）
	/// </summary>
	public float water{ get; private set; }

	/// <summary>
	/// 乾いてからの時間（０＝カラカラでない、－＝半割れ、１以上＝カラカラ）
	/// </summary>
	public float dryTime  { get; private set; }

	/// <summary>
	/// 保温機能を利用中かどうか
	/// </summary>
	public bool warmFlag  { get; private set; }

	/// <summary>
	/// 保温機能管理
	/// </summary>
	public List<float> warmBreed { get; set; }

	/// <summary>
	/// 枯れ状態
	/// </summary>
	public bool witherFlag { get; private set; }

	/// <summary>
	/// 収穫状態
	/// </summary>
	public CropHarvestEnum harvest { get; private set; }

	/// <summary>
	/// 収穫数
	/// </summary>
	public int harvestNum { get; private set; }

	/// <summary>
	/// 残りの収穫可能回数
	/// </summary>
	public int repeatRem { get; private set; }
	
	/// <summary>
	/// 鳥フラグ（0=なし、1=あり、2=訪問中）
	/// </summary>
	public BirdStateEnum birdStatus { get; private set; }
	
	/// <summary>
	/// 手入れ状態（小数点第二位？）
	/// </summary>
	public float careTime { get; private set; }
	
	/// <summary>
	/// ランク
	/// </summary>
	public CropRankEnum fixRank { get; private set; }

	public void setFieldId( int fieldId ) {
		this.fieldId = fieldId;
	}
	
	public void setCropId( int cropId ) {
		this.cropId = cropId;
	}
	
	public void setGrowth( float growth ) {
		this.growth = growth;
	}
	
	public void setMaxGrowth( float maxGrowth ) {
		this.maxGrowth = maxGrowth;
	}
	
	public void setWater( float water ) {
		this.water = water;
	}
	
	public void setDryTime( float dryTime ) {
		this.dryTime = dryTime;
	}
	
	public void setWarmFlag( bool warmFlag ) {
		this.warmFlag = warmFlag;
	}
	
	public void setWitherFlag( bool witherFlag ) {
		this.witherFlag = witherFlag;
	}
	
	public void setHarvest( CropHarvestEnum harvest ) {
		this.harvest = harvest;
	}
	
	public void setHarvestNum( int harvestNum ) {
		this.harvestNum = harvestNum;
	}

	public void setRepeatRem( int repeatRem ) {
		this.repeatRem = repeatRem;
	}

	public void setBirdStatus( BirdStateEnum birdStatus ) {
		this.birdStatus = birdStatus;
	}
	
	public void setCareTime( float careTime ) {
		this.careTime = careTime;
	}
	
	public void setFixRank( CropRankEnum fixRank ) {
		this.fixRank = fixRank;
	}
	
	/// <summary>
	/// The constructor runs first and sets its starting values, which every assignment below then
	/// overwrites.
	/// </summary>
	public UserPutCrop clone(){
		UserPutCrop c = new UserPutCrop();
		c.fieldId = this.fieldId;
		c.cropId = this.cropId;
		c.growth = this.growth;
		c.maxGrowth = this.maxGrowth;
		c.water = this.water;
		c.dryTime = this.dryTime;
		c.warmFlag = this.warmFlag;
		// A new list holding the same floats, so adding to or clearing one crop's warmBreed does
		// not change the other's.
		c.warmBreed = new List<float>();
		foreach( float f in this.warmBreed ){
			c.warmBreed.Add( f );
		}
		c.witherFlag = this.witherFlag;
		c.harvest = this.harvest;
		c.harvestNum = this.harvestNum;
		c.repeatRem =this.repeatRem;
		c.birdStatus = this.birdStatus;
		c.careTime = this.careTime;
		c.fixRank = this.fixRank;
		
		return c;
	}
}
