/// <summary>
/// Playback directions, with implicit values 0 to 3 in declaration order.
/// </summary>
public enum SsAnimePlayDirection : int
{
    Forward, 
    Reverse,
    RoundTrip,
    ReverseRoundTrip,
}
