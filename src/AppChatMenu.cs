/*
 * Holds one chat menu row: id, name, price, remark, level and the integer st_dttm and ed_dttm
 * values. Every property has a private setter, so outside code can change them only through the
 * set methods, and each of those stores its argument unchanged with no range check and no check
 * that st_dttm comes before ed_dttm.
 */
using System.Xml.Serialization;

public class AppChatMenu {

	/// <summary>
	/// The constructor sets nothing, so the ints start at zero and name starts as null.
	/// </summary>
	public AppChatMenu() {

	}
	
    /// <summary>
    /// ID.
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// 名前.
    /// </summary>
    public string name { get; private set; }

    /// <summary>
    /// 購入金額.
    /// </summary>
    public int price { get; private set; }

    /// <summary>
    /// 備考欄.
    /// </summary>
    public int remark { get; private set; }

    /// <summary>
    /// 必要レベル.
    /// </summary>
    public int level { get; private set; }

    /// <summary>
    /// 掲載開始日時.
    /// </summary>
    public int st_dttm { get; private set; }

    /// <summary>
    /// 掲載終了日時.
    /// </summary>
    public int ed_dttm { get; private set; }

	//-----------------------------------------------

	public void setId(int id) {
		this.id = id;
	}
    public void setName(string name) { 
		this.name = name;
	}
    public void setPrice(int price) {
		this.price = price;
	}
    public void setRemark(int remark) { 
		this.remark = remark;
	}
    public void setLevel(int level) {
		this.level = level;
	}
    public void setStDttm(int st_dttm) { 
		this.st_dttm = st_dttm;
	}
    public void setEdDttm(int ed_dttm) {
		this.ed_dttm = ed_dttm;
	}

}
