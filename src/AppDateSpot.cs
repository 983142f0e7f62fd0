/*
 * Describes a date spot record whose properties are readable anywhere but written only through its
 * set methods, each of which assigns exactly one property with no checking.
 */
using System;

[Serializable]
public class AppDateSpot
{
    public int id { get; private set; }
    public string name { get; private set; }
    public int cost { get; private set; }
    /// <summary>
    /// st_dttm and ed_dttm are ints here, while most other records keep start and end times as
    /// strings.
    /// </summary>
    public int st_dttm { get; private set; }
    public int ed_dttm { get; private set; }

    public void setId(int id) { this.id = id; }
    public void setName(string name) { this.name = name; }
    public void setCost(int cost) { this.cost = cost; }
    public void setStDttm(int st_dttm) { this.st_dttm = st_dttm; }
    public void setEdDttm(int ed_dttm) { this.ed_dttm = ed_dttm; }
}
