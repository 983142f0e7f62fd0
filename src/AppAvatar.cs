using System;
using System.Xml.Serialization;

/// <summary>
/// One avatar master row. Every value is filled through the set methods; the setters are public so that
/// the XML master file can restore them. None of them checks ranges.
/// </summary>
[System.Serializable]
public class AppAvatar {

	public AppAvatar() {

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
    /// カテゴリ.
    /// </summary>
    public AvatarCategoryEnum category { get; set; }

    /// <summary>
    /// タイプ.
    /// </summary>
    public AvatarTypeEnum type { get; set; }

    /// <summary>
    /// 占有数.
    /// </summary>
    public int occupy { get; set; }

    /// <summary>
    /// レイヤー.
    /// </summary>
    public AvatarLayerEnum layer { get; set; }

    /// <summary>
    /// フィルタ用性差区分緒.
    /// </summary>
    public AvatarSexEnum sex { get; set; }

    /// <summary>
    /// フィルタ用結婚区分.
    /// </summary>
    public MarriedEnum isMarried { get; set; }

    /// <summary>
    /// 助Ｑ.
    /// </summary>
    public int apMax { get; set; }

	/// <summary>
	/// 助Ｑ.
	/// </summary>
	public int str { get; set; }

    /// <summary>
    /// 知力.
    /// </summary>
    public int inte { get; set; }

    /// <summary>
    /// 魅力.
    /// </summary>
    public int atr { get; set; }

    /// <summary>
    /// 説明.
    /// </summary>
    public string explanation { get; set; }

    /// <summary>
    /// 色違いアバターID.
    /// </summary>
    public int color { get; set; }

    /// <summary>
    /// 購入時メダル数.
    /// </summary>
    public int buyPriceCharges { get; set; }

    /// <summary>
    /// 感度.
    /// </summary>
    public int sense { get; set; }

    /// <summary>
    /// 仲良し度加算.
    /// </summary>
    public int friendly { get; set; }

    /// <summary>
    /// プレゼントフラグ.
    /// </summary>
    public bool presentFlag { get; set; }

	/// <summary>
	/// Plain public field with no set method, so any code can change it directly.
	/// </summary>
	public int exLayer;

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
    public void setUnsalable(int unsalable) { 
		this.unsalable = unsalable;
	}
    public void setUngivable(int ungivable) {
		this.ungivable = ungivable;
	}
    public void setCategory(AvatarCategoryEnum category) { 
		this.category = category;
	}
    public void setType(AvatarTypeEnum type) {
		this.type = type;
	}
    public void setOccupy(int occupy) { 
		this.occupy = occupy;
	}
    /// <summary>
    /// Layer, sex and married enums are stored as given. Values outside the enum members are not
    /// rejected.
    /// </summary>
    public void setLayer(AvatarLayerEnum layer) {
		this.layer = layer;
	}
    public void setSex(AvatarSexEnum sex) { 
		this.sex = sex;
	}
    public void setIsMarried(MarriedEnum isMarried) {
		this.isMarried = isMarried;
	}
    /// <summary>
    /// apMax and str are separate properties, each with its own setter.
    /// </summary>
    public void setApMax(int apMax) { 
		this.apMax = apMax;
	}
	public void setStr(int str) {
		this.str = str;
	}
    public void setInte(int inte) {
		this.inte = inte;
	}
    public void setAtr(int atr) {
		this.atr = atr;
	}
    public void setExplanation(string explanation) { 
		this.explanation = explanation;
	}
    /// <summary>
    /// The value is not checked against any avatar id here.
    /// </summary>
    public void setColor(int color) {
		this.color = color;
	}
    public void setBuyPriceCharges(int buyPriceCharges) { 
		this.buyPriceCharges = buyPriceCharges;
	}
    public void setSense(int sense) {
		this.sense = sense;
	}
    public void setFriendly(int friendly) { 
		this.friendly = friendly;
	}
    /// <summary>
    /// presentFlag is a bool, while ungivable is an int. Both are stored without any cross-check.
    /// </summary>
    public void setPresentFlag(bool presentFlag) {
		this.presentFlag = presentFlag;
	}
}
