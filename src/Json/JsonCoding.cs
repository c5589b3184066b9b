/*
 * Interfaces for writing an object into a JSON dictionary and reading it back, plus Try-style
 * delegates that convert values to and from JSON form.
 */
using System.Collections.Generic;

namespace Vellatix.Json {
	public interface IJsonCoding {
		void Encode(IDictionary<string, object> jsonObject);
	}

	public interface IJsonDecoding {
		void Decode(IDictionary<string, object> jsonObject);
	}

	public delegate bool TryConvertFromJsonFormat<T>(object jsonValue, out T value);

	public delegate bool TryConvertToJsonFormat<T>(T value, out object jsonValue);
}
