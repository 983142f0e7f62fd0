/*
 * Defines gacha records: AppGacha for an id and name, product and step entries with payment, price
 * and limit values, a GachaInfo grouping a product list with loop and step state, and per-draw
 * result and log entries. Only AppGacha has methods; the rest are plain field bags.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Values are filled through setId and setName; public setters let the XML master file restore them.
/// </summary>
[Serializable]
public class AppGacha
{
    public int id { get; set; }
    public string name { get; set; }

    public void setId(int id) { this.id = id; }
    public void setName(string name) { this.name = name; }
}
		
public class GachaProductInfo
{
	public int id;
	public int subId;
	public string name;
	public int gachaId;
	public int paymentType;
	public int price;
	public int limitType;
	public int limitNum;
	public int prizeNum;
	public string stDttm;
	public string edDttm;
	public int buyAble;
}
	

public class GachaStepData
{
	public int gachaId;
	public int step;
	public string name;
	public int paymentType;
	public int price;
	public int prizeNum;
	public string stDttm;
	public string edDttm;
	public int buyAble;
}

public class GachaInfo
{
	public int id;
	public string name;
	public int type;
	public string stDttm;
	public string edDttm;
	public string text;
	public AvatarSexEnum sex;
	public GachaSpecialKind special;
	public int ticketNum;
	/// <summary>
	/// productList starts null; code that reads it must assign or check it first.
	/// </summary>
	public List<GachaProductInfo> productList;
	public int loopLimitType;
	public int loopLimitNum;
	public int step;
	public int loopCnt;
	/// <summary>
	/// stepData is a separate object from the int step, and it also starts null.
	/// </summary>
	public GachaStepData stepData;
}

public class GachaResultInfo
{
	public ItemKind itemKind;
	public int itemId;
	public int num;
	public int rarity;
}

public class GachaLogInfo
{
	public int userId;
	public int gachaId;
	public Raritykind rarity;
	public ItemKind itemKind;
	public int itemId	;	
	public int num;
	public string createDttm;
}
