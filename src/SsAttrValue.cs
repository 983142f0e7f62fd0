/// <summary>
/// Interfaces for animation attribute values that carry a key index, and for cloneable values.
/// </summary>
public interface SsAttrValue
{
    bool HasValue { get; }
    int RefKeyIndex { get; set; }
    void SetValue(object v);
};

public interface SsAttrValueInterface
{
    SsAttrValueInterface Clone();

};
