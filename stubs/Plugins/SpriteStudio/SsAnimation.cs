// Stand-in for the SpriteStudio animation asset (SsAnimation). Resources.Load gives a blank one
// (ScriptableObject.CreateInstance) named after its path: no images, no parts, 30 frames at 30 fps,
// so a sprite playing it loops once a second and screens that wait for the end go on.
using UnityEngine;

public class SsAnimation : ScriptableObject
{
	public const int DefaultFPS = 30;

	public int FPS = DefaultFPS;
	// The last frame; frames run 0..EndFrame.
	public int EndFrame = DefaultFPS - 1;
	public SsImageFile[] ImageList = new SsImageFile[0];
	public SsPartRes[] PartList = new SsPartRes[0];

	public SsAnimation()
	{
	}

	// A copy whose images and parts can be changed without touching this asset.
	public SsAnimation clone()
	{
		SsAnimation a = ScriptableObject.CreateInstance<SsAnimation>();
		a.name = name;
		a.FPS = FPS;
		a.EndFrame = EndFrame;
		a.ImageList = new SsImageFile[ImageList.Length];
		for (int i = 0; i < ImageList.Length; i++) {
			a.ImageList[i] = ImageList[i] != null ? ImageList[i].clone() : null;
		}
		a.PartList = new SsPartRes[PartList.Length];
		for (int i = 0; i < PartList.Length; i++) {
			a.PartList[i] = PartList[i] != null ? PartList[i].clone() : null;
		}
		return a;
	}
}
