/*
 * Contract for a JSON value that can act as a list, a dictionary or a scalar. The Is properties
 * report the current kind, the Get and Set methods read and replace the scalar, and ToJson writes
 * the value out as text or to a JsonWriter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;


namespace LitJson
{
	/// <summary>
	/// IList and IDictionary share members such as Contains, Remove, Clear and IsReadOnly, so an
	/// implementer that wants different behaviour for each must implement at least one side
	/// explicitly.
	/// </summary>
	public interface IJsonWrapper : IList, ICollection, IDictionary,
                                    IEnumerable, IOrderedDictionary {
		// Getter properties
		bool IsArray    { get; }
		bool IsBoolean  { get; }
		bool IsSingle   { get; }
		bool IsDouble   { get; }
		bool IsInt      { get; }
		bool IsLong     { get; }
		bool IsObject   { get; }
		bool IsString   { get; }

		// Getter methods
		bool      GetBoolean ();
		float     GetSingle  ();
		double    GetDouble  ();
		int       GetInt     ();
		JsonType  GetJsonType();
		long      GetLong    ();
		string    GetString  ();

		// Setter methods
		void      SetBoolean (bool val);
		void      SetSingle  (float val);
		void      SetDouble  (double val);
		void      SetInt     (int val);
		void      SetJsonType (JsonType type);
		void      SetLong    (long val);
		void      SetString  (string val);

		// Regular writing method
		string    ToJson     ();
		void      ToJson     (JsonWriter writer);
	}
}
