/*
 * Holds one farm house entry: an id, a HouseTypeEnum type and x and y coordinates. Each set method
 * stores its argument unchanged, with no range check.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class AppFarmHouse {

	/// <summary>
	/// Nothing is set here, so id, x and y start at zero and type at its zero value.
	/// </summary>
	public AppFarmHouse() {

	}
	
    /// <summary>
    /// ID.
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// タイプ.
    /// </summary>
    public HouseTypeEnum type { get; set; }

    /// <summary>
    /// 座標X.
    /// </summary>
    public int x { get; set; }

    /// <summary>
    /// 座標Y.
    /// </summary>
    public int y { get; set; }

	//-----------------------------------------------

	public void setId(int id) {
		this.id = id;
	}
    public void setType(HouseTypeEnum type) {
		this.type = type;
	}
    public void setX(int x) { 
		this.x = x;
	}
    public void setY(int y) { 
		this.y = y;
	}
}
