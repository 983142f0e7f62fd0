/// <summary>
/// Pairs popup text with an int link id.
/// </summary>
public class FarmPopUpData
{
    public string text;
    public int linkId;
}
