/*
 * Delegates that write a value to a JsonWriter: the internal one takes an object, the public
 * generic one takes a T.
 */
namespace LitJson {
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
