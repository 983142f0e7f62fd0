/// <summary>
/// Num is 3, the count of source types before it.
/// </summary>
public enum SsSourceObjectType : int
{
    Anim,
    Root,
    Null,
    Num
};
