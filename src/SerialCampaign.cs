/*
 * Describes a serial code campaign with its code length, accept window, lock-out time, receiptRem
 * count and an item list that starts null.
 */
using System.Collections.Generic;

public class SerialCampaign
{

	public int id;
	public string name;
	public int codeLength;
	public string imagePath;
	public string text;
	public string acceptStDttm;
	public string acceptEdDttm;
	public int status;
	public string lockOutDttm;
	public int receiptRem;

	public List<ItemInfo> itemList;

}
