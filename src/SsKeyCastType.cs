/// <summary>
/// キーの型の補正に使用する列挙
/// </summary>
public enum SsKeyCastType
{
    Int,
    Float,
    Bool,
    Hex,
    Degree,
    Other,
    /// <summary>
    /// Num is implicitly 6, the count of cast types above it.
    /// </summary>
    Num
}
