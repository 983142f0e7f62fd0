/*
 * Delegate pairs for JSON conversion. The public generic forms are typed, and the internal forms
 * take and return object. WrapperFactory builds an IJsonWrapper.
 */
namespace LitJson
{
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
    internal delegate void ExporterFunc(object obj, JsonWriter writer);

    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
    internal delegate object ImporterFunc(object input);

    public delegate IJsonWrapper WrapperFactory();
}
