using System;
using System.Xml.Serialization;

/// <summary>
/// One crop master row. Properties are filled through the set methods below; the setters are public
/// so that the XML master file can restore them. None of them checks ranges.
/// </summary>
[System.Serializable]
public class AppCrop {

	public AppCrop() {

	}

    /// <summary>
    /// ID.
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 名前.
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 値.
    /// </summary>
    public int value { get; set; }

    /// <summary>
    /// 換金不可.
    /// </summary>
    public int unsalable { get; set; }

    /// <summary>
    /// プレゼント不可.
    /// </summary>
    public int ungivable { get; set; }

    /// <summary>
    /// 最大成長度.
    /// </summary>
    public int growthMax { get; set; }

    /// <summary>
    /// 栽培シーズン.
    /// </summary>
    public int season { get; set; }

    /// <summary>
    /// 栽培区分.
    /// </summary>
    public CropCategoryEnum category { get; set; }

    /// <summary>
    /// 必要体力.
    /// </summary>
    public int needStr { get; set; }

    /// <summary>
    /// 説明.
    /// </summary>
    public string explanation { get; set; }

    /// <summary>
    /// 成長速度.
    /// </summary>
    public int growthSpeed { get; set; }

    /// <summary>
    /// ランク.
    /// </summary>
    public CropRankEnum rank { get; set; }

    /// <summary>
	/// 獲得経験値.
    /// </summary>
    public int exp { get; set; }

	/// <summary>
	/// 獲得栽培値.
	/// </summary>
	public int cultivation { get; set; }

    /// <summary>
    /// 大発生条件.
    /// </summary>
    public int[] outbreakConditionIds { get; set; }

    /// <summary>
    /// 大発生時間.
    /// </summary>
    public int outbreakTime { get; set; }

    /// <summary>
    /// 大発生レベル.
    /// </summary>
    public int outbreakLevel { get; set; }

	/// <summary>
	/// 収穫時の結婚度.
	/// </summary>
	public int friendly { get; set; }

    /// <summary>
    /// ２人農場専用フラグ.
    /// </summary>
    public bool coupleFarmOnlyFlag { get; set; }

	//-----------------------------------------------

	public void setId(int id) {
		this.id = id;
	}
    public void setName(string name) { 
		this.name = name;
	}
    public void setValue(int value) {
		this.value = value;
	}
    /// <summary>
    /// unsalable and ungivable take ints, while coupleFarmOnlyFlag is a bool.
    /// </summary>
    public void setUnsalable(int unsalable) { 
		this.unsalable = unsalable;
	}
    public void setUngivable(int ungivable) {
		this.ungivable = ungivable;
	}
    public void setGrowthMax(int growthMax) { 
		this.growthMax = growthMax;
	}
    public void setSeason(int season) {
		this.season = season;
	}
    /// <summary>
    /// The enum value is stored as given. A number outside the enum members is not rejected.
    /// </summary>
    public void setCategory(CropCategoryEnum category) { 
		this.category = category;
	}
    public void setNeedStr(int needStr) {
		this.needStr = needStr;
	}
    public void setExplanation(string explanation) { 
		this.explanation = explanation;
	}
    public void setGrowthSpeed(int growthSpeed) {
		this.growthSpeed = growthSpeed;
	}
    public void setRank(CropRankEnum rank) {
		this.rank = rank;
	}
	public void setExp(int exp) {
		this.exp = exp;
	}
	public void setCultivation(int cultivation) {
		this.cultivation = cultivation;
	}
    /// <summary>
    /// Stores the caller's array reference, not a copy. Later changes to that array show up in this
    /// record, and null is kept as null.
    /// </summary>
    public void setOutbreakConditionId(int[] outbreakConditionIds) {
		this.outbreakConditionIds = outbreakConditionIds;
	}
    public void setOutbreakTime(int outbreakTime) {
		this.outbreakTime = outbreakTime;
	}
    public void setOutbreakLevel(int outbreakLevel) {
		this.outbreakLevel = outbreakLevel;
	}
    public void setFriendly(int friendly) {
        this.friendly = friendly;
    }
    public void setCoupleFarmOnlyFlag(bool coupleFarmOnlyFlag) {
        this.coupleFarmOnlyFlag = coupleFarmOnlyFlag;
    }
}
