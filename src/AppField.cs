/*
 * Holds one field entry: an id, x and y coordinates and an unlock level. The set methods store
 * each argument unchanged, and no value is range-checked or checked against the others.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class AppField {

	/// <summary>
	/// Nothing is set here, so every value starts at zero.
	/// </summary>
	public AppField() {

	}

    /// <summary>
    /// ID.
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 座標X.
    /// </summary>
    public int x { get; set; }

    /// <summary>
    /// 座標Y.
    /// </summary>
    public int y { get; set; }

    /// <summary>
    /// 解放レベル.
    /// </summary>
    public int level { get; set; }

	//-----------------------------------------------

	public void setId(int id) {
		this.id = id;
	}
    public void setX(int x) { 
		this.x = x;
	}
    public void setY(int y) { 
		this.y = y;
	}
    public void setLevel(int level) { 
		this.level = level;
	}
}
