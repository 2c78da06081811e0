/*
 * Token, type and parser-state enumerations for the embedded JSON reader, parser and value
 * wrappers.
 */
using System;

namespace LitJson {
	internal enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}



	public enum JsonToken {
		None,

		ObjectStart,
		PropertyName,
		ObjectEnd,

		ArrayStart,
		ArrayEnd,

		Int,
		Long,
		Single,
		Double,

		String,

		Boolean,
		Null
	}



	public enum JsonType {
		None,

		Object,
		Array,
		String,
		Int,
		Long,
		Single,
		Double,
		Boolean
	}



	/// <summary>
	/// None is Char.MaxValue + 1, which is 65536, so every token here lies above any char value and
	/// both can share one int without clashing.
	/// </summary>
	internal enum ParserToken {
		// Parser Stack-only token
		None = System.Char.MaxValue + 1,

		// Actual token
		Number,
		True,
		False,
		Null,
		CharSeq,
		Char,
		Text,
		Object,
		ObjectPrime,
		Pair,
		PairRest,
		Array,
		ArrayPrime,
		Value,
		ValueRest,
		String,

		// End of input
		End,

		// The empty rule
		Epsilon
	}
}
