/*
 * Five internal states, numbered 0 to 4, that track the writer's position within arrays, objects
 * and properties.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
