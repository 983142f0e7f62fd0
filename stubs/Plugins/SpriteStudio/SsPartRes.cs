// Stand-in for SpriteStudio's part resource (SsAnimation.PartList): a part's name and its
// priority (draw order) keys.
using System.Collections.Generic;

public class SsPartRes
{
	public string Name;
	public List<SsIntKeyFrame> PrioKeys = new List<SsIntKeyFrame>();

	public SsPartRes clone()
	{
		SsPartRes p = new SsPartRes();
		p.Name = Name;
		foreach (SsIntKeyFrame k in PrioKeys) {
			p.PrioKeys.Add(k.clone());
		}
		return p;
	}
}
