/// <summary>
/// Sex code with Man as 0, unlike AvatarSexEnum, where Man is 1.
/// </summary>
public enum SexEnum : int
{
	Man			= 0,
	Woman		= 1,
}
