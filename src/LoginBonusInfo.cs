/*
 * Describes a login bonus with thisItems, nextItems and a list of entries that each add a cond
 * value; ItemInfo is a kind, id and num triple also used by ranking rewards and serial campaigns.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusInfo
{
	public int type;
	public string name;
	public string text;
	public string stDttm;
	public string edDttm;
	public List<ItemInfo> thisItems;
	public List<ItemInfo> nextItems;
	public List<LoginBonusItemInfo> lists;
	public int step;
}

public class LoginBonusItemInfo
{
	public ItemKind kind;
	public int id;
	public int num;
	public int cond;
}

public class ItemInfo
{
	public ItemKind kind;
	public int id;
	public int num;
}
