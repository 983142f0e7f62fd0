/*
 * Plain data holder for a saved item's idx, kind, itemId, num and text.
 */
using UnityEngine;

public class UserSavedItem
{
	public int					idx;
	public ItemKind				kind;
	public int					itemId;
	public int					num;
	public string				text;
}
