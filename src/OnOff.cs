/// <summary>
/// Values of the stored on/off settings (e.g. FarmAnimationSetting.animationFlag).
/// </summary>
public enum OnOff : int
{
	Off = 0,
	On = 1,
}
