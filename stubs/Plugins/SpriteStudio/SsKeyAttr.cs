// Stand-in for SpriteStudio's key attributes (SsKeyAttrDesc.Attr): which property of a part a key
// animates.
public enum SsKeyAttr
{
	PosX,
	PosY,
	Angle,
	ScaleX,
	ScaleY,
	Trans,
	Prio,
	FlipH,
	FlipV,
	Hide,
	User,
	Sound,
}
