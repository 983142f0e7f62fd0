// Stand-in for SpriteStudio's image entry of an animation (SsAnimation.ImageList): its texture and
// the materials drawn with it.
using UnityEngine;

public class SsImageFile
{
	public Texture2D texture;
	public Material[] materials = new Material[0];

	public SsImageFile clone()
	{
		SsImageFile f = new SsImageFile();
		f.texture = texture;
		f.materials = (Material[])materials.Clone();
		return f;
	}
}
