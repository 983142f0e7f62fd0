/// <summary>
/// Codes 0 to 2 for the BBS, Reply and Living scenes.
/// </summary>
public enum BBSScene : int
{
    BBS = 0,
    Reply = 1,
    Living = 2,
}
