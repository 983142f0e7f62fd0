using System;
using System.Xml.Serialization;

/// <summary>
/// One house grade row. All four values are filled through the set methods; public setters let the
/// XML master file restore them. None of them checks ranges or order.
/// </summary>
[System.Serializable]
public class AppHouse {

	public AppHouse() {

	}
	
    /// <summary>
    /// 家等級(グレード).
    /// </summary>
    public int grade { get; set; }

    /// <summary>
    /// 収納数.
    /// </summary>
    public int atr { get; set; }

    /// <summary>
    /// 購入金額.
    /// </summary>
    public int price { get; set; }

    /// <summary>
    /// 購入必要レベル.
    /// </summary>
    public int needLevel { get; set; }

	//-----------------------------------------------

	public void setGrade(int grade) {
		this.grade = grade;
	}
    public void setAtr(int atr) { 
		this.atr = atr;
	}
    public void setPrice(int price) {
		this.price = price;
	}
    public void setNeedLevel(int needLevel) { 
		this.needLevel = needLevel;
	}
}
