/*
 * Pairs a NaviKind with a text list; the parameterless constructor leaves textList null, and the
 * other keeps the caller's list itself, not a copy.
 */
using System.Collections.Generic;

public class NaviInfo
{
	public NaviKind kind;
	public List<string> textList;

	public NaviInfo(){
	}

	public NaviInfo(NaviKind kind, List<string> textList){
		this.kind = kind;
		this.textList = textList;
	}
}
