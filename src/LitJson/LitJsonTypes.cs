/*
 * Declares LitJson's internal write-state conditions, exporter and importer delegates, member
 * metadata and the wrapper factory delegate.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray = 0,
        InObject = 1,
        NotAProperty = 2,
        Property = 3,
        Value = 4,
    }

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    /// <summary>
    /// A value type, so each copy holds its own Info, IsField and Type.
    /// </summary>
    internal struct PropertyMetadata
    {
        public System.Reflection.MemberInfo Info;
        public bool IsField;
        public System.Type Type;
    }

    public delegate IJsonWrapper WrapperFactory();
}
