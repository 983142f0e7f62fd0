// Stand-in for SpriteStudio's kinds of key value (SsKeyAttrDesc reads them): User, Sound and Param
// keys are not interpolated, Data keys are.
public enum SsKeyValueType
{
	Data,
	Param,
	User,
	Sound,
}
