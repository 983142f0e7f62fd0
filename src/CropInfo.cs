/*
 * Carries harvest, sale and bird damage results as plain fields; only the harvest record also
 * carries fieldId and exp.
 */
using UnityEngine;

public class CropHarvstInfo{
	public int fieldId;
	public int id;
	public CropRankEnum rank;
	public int num;
	public int sold;
	public int exp;
	public int value;
}

public class CropSellInfo{
	public int id;
	public CropRankEnum rank;
	public int num;
	public int price;
}

public class CropBirdInfo{
	public int id;
	public int damage;
}
