/*
 * Delegates that convert an input value: the internal one works on object, the public generic one
 * maps TJson to TValue.
 */
namespace LitJson {
	internal delegate object ImporterFunc (object input);
	public   delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
