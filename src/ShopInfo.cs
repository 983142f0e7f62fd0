/// <summary>
/// Defines shop records: a BillingItem whose id, name, gold and price are set only through its
/// methods while text and imagePath are open fields, a ShopProduct with one setter for each of its
/// sixteen fields, and a ProductIOS whose five fields are all strings. ShopProduct's fields are
/// public, so its setters and direct assignment write the same storage. ProductIOS keeps price as a
/// string next to localizedPrice.
/// </summary>
public class BillingItem
{
    /// <summary>
    /// In_App_PurchaseId is written by setInAppPurchaseId, whose name drops the underscores.
    /// </summary>
    public string In_App_PurchaseId { get; private set; }
    public string name { get; private set; }
    public int gold { get; private set; }
    public int price { get; private set; }

    public string text;
    public string imagePath;

    public void setInAppPurchaseId(string In_App_PurchaseId) { this.In_App_PurchaseId = In_App_PurchaseId; }
    public void setName(string name) { this.name = name; }
    public void setGold(int gold) { this.gold = gold; }
    public void setPrice(int price) { this.price = price; }
}

/// <summary>
/// Each setter assigns the field of the same name declared below; no setter checks or converts its
/// value.
/// </summary>
public class ShopProduct
{
	public void setId( int id ){ this.id = id; }
	public void setName( string name ){ this.name = name; }
	public void setPaymentType( int paymentType ){ this.paymentType = paymentType; }
	public void setPrice( int price ){ this.price = price; }
	public void setLimitType( int limitType ){ this.limitType = limitType; }
	public void setLimitNum( int limitNum ){ this.limitNum = limitNum; }
	public void setWeather( int weather ){ this.weather = weather; }
	public void setStDttm( string stDttm ){ this.stDttm = stDttm; }
	public void setEdDttm( string edDttm ){ this.edDttm = edDttm; }
	public void setNewDttm( string newDttm ){ this.newDttm = newDttm; }
	public void setImagePath( string imagePath ){ this.imagePath = imagePath; }
	public void setText( string text ){ this.text = text; }
	public void setItemKind( ItemKind itemKind ){ this.itemKind = itemKind; }
	public void setItemId( int itemId ){ this.itemId = itemId; }
	public void setOwned( int owned ){ this.owned = owned; }
	public void setBuyable( int buyable ){ this.buyable = buyable; }

	public int id;
	public string name;
	public int paymentType;
	public int price;
	public int limitType;
	public int limitNum;
	public int weather;
	public string stDttm;
	public string edDttm;
	public string newDttm;
	public string imagePath;
	public string text;
	public ItemKind itemKind;
	public int itemId;
	public int owned;
	public int buyable;
}

public class ProductIOS
{
    public string productIdentifier;
    public string localizedTitle;
    public string localizedDescription;
    public string localizedPrice;
    public string price;
};
