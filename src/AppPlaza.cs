/*
 * Holds one plaza entry: an id, a name and a category name. The setters are private, so values
 * change only through the set methods.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class AppPlaza {

	public AppPlaza() {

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
	/// カテゴリ.
	/// </summary>
	public string categoryName { get; private set; }

	//-----------------------------------------------

	public void setId(int id) {
		this.id = id;
	}
    public void setName(string name) { 
		this.name = name;
	}
	/// <summary>
	/// The method is named setCategory, but it writes the categoryName property.
	/// </summary>
	public void setCategory(string categoryName) { 
		this.categoryName = categoryName;
	}
}
