using System;
using System.Xml.Serialization;

/// <summary>
/// One object master row. Properties are filled through the set methods; public setters let the XML
/// master file restore them. No setter checks ranges or combinations of values.
/// </summary>
[System.Serializable]
public class AppObject {

	public AppObject() {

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
    /// ２人農場専用フラグ.
    /// </summary>
    public bool coupleFarmOnlyFlag { get; set; }

    /// <summary>
    /// サイズX.
    /// </summary>
    public int sizeX { get; set; }

    /// <summary>
    /// サイズY.
    /// </summary>
    public int sizeY { get; set; }

    /// <summary>
    /// 必要知力.
    /// </summary>
    public int needInte { get; set; }

    /// <summary>
    /// 説明.
    /// </summary>
    public string explanation { get; set; }

    /// <summary>
    /// 畑影響フラグ.
    /// </summary>
    public bool fieldInfluenceFlag { get; set; }

    /// <summary>
    /// オブジェクト影響フラグ.
    /// </summary>
    public bool objectInfluenceFlag { get; set; }

    /// <summary>
    /// アバター影響フラグ.
    /// </summary>
    public bool avatarInfluenceFlag { get; set; }

    /// <summary>
    /// 野菜影響フラグ.
    /// </summary>
    public bool vegetableInfluenceFlag { get; set; }

    /// <summary>
    /// 果物影響フラグ.
    /// </summary>
    public bool fruitInfluenceFlag { get; set; }

    /// <summary>
    /// 花影響フラグ.
    /// </summary>
    public bool flowerInfluenceFlag { get; set; }

    /// <summary>
    /// 総当影響フラグ.
    /// </summary>
    public int fieldNo { get; set; }

    /// <summary>
    /// 総当キノコ影響フラグ.
    /// </summary>
    public bool mushroomInfluenceFlag { get; set; }

    /// <summary>
    /// コンビネーション影響フラグ.
    /// </summary>
    public bool combiInfluenceFlag { get; set; }

    /// <summary>
    /// 購入時メダル数.
    /// </summary>
    public int buyPriceCharges { get; set; }

    /// <summary>
    /// 成長速度.
    /// </summary>
    public int growthSpeed { get; set; }

    /// <summary>
    /// 助Ｑ増加.
    /// </summary>
    public int apMax { get; set; }

	/// <summary>
	/// 助Ｑ増加.
	/// </summary>
	public int str { get; set; }

    /// <summary>
    /// 知力増加.
    /// </summary>
    public int inte { get; set; }

    /// <summary>
    /// 魅力増加.
    /// </summary>
    public int atr { get; set; }

    /// <summary>
    /// 感度増加.
    /// </summary>
    public int sense { get; set; }

    /// <summary>
    /// カテゴリ.
    /// </summary>
    public ObjectCategoryEnum category { get; set; }

    /// <summary>
    /// 仲良し度増加.
    /// </summary>
    public int friendly { get; set; }

    /// <summary>
    /// 置くだけ魅力度加算.
    /// </summary>
    public int addAtr { get; set; }

    /// <summary>
    /// 収穫量増加(%).
    /// </summary>
    public int harvestUp { get; set; }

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
    /// <summary>
    /// coupleFarmOnlyFlag is a bool, while unsalable and ungivable above are ints.
    /// </summary>
    public void setCoupleFarmOnlyFlag(bool coupleFarmOnlyFlag) { 
		this.coupleFarmOnlyFlag = coupleFarmOnlyFlag;
	}
    /// <summary>
    /// sizeX and sizeY are set independently. Zero or negative sizes are stored as passed.
    /// </summary>
    public void setSizeX(int sizeX) {
		this.sizeX = sizeX;
	}
    public void setSizeY(int sizeY) { 
		this.sizeY = sizeY;
	}
    public void setNeedInte(int needInte) {
		this.needInte = needInte;
	}
    public void setExplanation(string explanation) { 
		this.explanation = explanation;
	}
    public void setFieldInfluenceFlag(bool fieldInfluenceFlag) {
		this.fieldInfluenceFlag = fieldInfluenceFlag;
	}
    public void setObjectInfluenceFlag(bool objectInfluenceFlag) { 
		this.objectInfluenceFlag = objectInfluenceFlag;
	}
    public void setAvatarInfluenceFlag(bool avatarInfluenceFlag) {
		this.avatarInfluenceFlag = avatarInfluenceFlag;
	}
    /// <summary>
    /// The method name is plural but it writes vegetableInfluenceFlag, so search for both names
    /// when renaming.
    /// </summary>
    public void setVegetablesInfluenceFlag(bool vegetablesInfluenceFlag) { 
        this.vegetableInfluenceFlag = vegetablesInfluenceFlag;
	}
    public void setFruitInfluenceFlag(bool fruitInfluenceFlag) {
		this.fruitInfluenceFlag = fruitInfluenceFlag;
	}
    public void setFlowerInfluenceFlag(bool flowerInfluenceFlag) { 
		this.flowerInfluenceFlag = flowerInfluenceFlag;
	}
    /// <summary>
    /// Writes fieldNo, which is an int, not a bool like the influence flags around it.
    /// </summary>
    public void setFieldNo(int no) { 
        this.fieldNo = no;
	}
    /// <summary>
    /// Writes mushroomInfluenceFlag, despite the plural method name.
    /// </summary>
    public void setMushroomsInfluenceFlag(bool mushroomsInfluenceFlag) {
        this.mushroomInfluenceFlag = mushroomsInfluenceFlag;
	}
    /// <summary>
    /// Writes combiInfluenceFlag. The method spells the name out in full.
    /// </summary>
    public void setCombinationInfluenceFlag(bool combinationInfluenceFlag) { 
		this.combiInfluenceFlag = combinationInfluenceFlag;
	}
    public void setBuyPriceCharges(int buyPriceCharges) {
		this.buyPriceCharges = buyPriceCharges;
	}
    public void setGrowthSpeed(int growthSpeed) { 
		this.growthSpeed = growthSpeed;
	}
    /// <summary>
    /// apMax and str are separate properties with separate setters, so setting one leaves the other
    /// unchanged.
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
    /// <summary>
    /// atr and addAtr are distinct properties, and setAtr never touches addAtr.
    /// </summary>
    public void setAtr(int atr) {
		this.atr = atr;
	}
    public void setSense(int sense) { 
		this.sense = sense;
	}
    /// <summary>
    /// The category enum is stored as given, and unknown values are not rejected.
    /// </summary>
    public void setCategory(ObjectCategoryEnum category) {
		this.category = category;
	}
    public void setFriendly(int friendly) { 
		this.friendly = friendly;
	}
    public void setAddAtr(int addAtr) {
		this.addAtr = addAtr;
	}
    /// <summary>
    /// harvestUp is an int, so it holds whole numbers only. No clamp is applied here.
    /// </summary>
    public void setHarvestUp(int harvestUp) { 
		this.harvestUp = harvestUp;
	}
}
