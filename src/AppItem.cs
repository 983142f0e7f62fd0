/*
 * Holds one item master row: id, name, value, the unsalable and ungivable ints, a category, an
 * explanation, a purchase price, effect, parcentage and addFriendly. All of these are public
 * auto-properties, and each set method stores its argument unchanged, with no range check. stDttm
 * and edDttm are stored differently from the rest, as plain string fields.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class AppItem
{

	/// <summary>
	/// The constructor sets nothing, so the ints start at zero and name, explanation, stDttm and
	/// edDttm start as null.
	/// </summary>
	public AppItem() {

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
    public ItemCategoryEnum category { get; set; }

    /// <summary>
    /// 説明.
    /// </summary>
    public string explanation { get; set; }

    /// <summary>
    /// 購入金額.
    /// </summary>
    public int buyPriceCharges { get; set; }

    /// <summary>
    /// 効果値.
    /// </summary>
    public int effect { get; set; }

    /// <summary>
    /// 倍率.
    /// </summary>
    public int parcentage { get; set; }

    /// <summary>
    /// 加算仲良し度.
    /// </summary>
    public int addFriendly { get; set; }
	
	/// <summary>
	/// stDttm and edDttm are public fields and have no set method, so callers assign them directly.
	/// They are kept as strings, not parsed.
	/// </summary>
	public string stDttm;

	public string edDttm;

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
    public void setCategory(ItemCategoryEnum category) { 
		this.category = category;
	}
    public void setExplanation(string explanation) {
		this.explanation = explanation;
	}
    public void setBuyPriceCharges(int buyPriceCharges) { 
		this.buyPriceCharges = buyPriceCharges;
	}
    public void setEffect(int effect) {
		this.effect = effect;
	}
    /// <summary>
    /// The value is stored as the int it was given. Nothing here scales it or limits it to a
    /// percent range.
    /// </summary>
    public void setParcentage(int parcentage) { 
		this.parcentage = parcentage;
	}
    public void setAddFriendly(int addFriendly) {
		this.addFriendly = addFriendly;
	}
}
