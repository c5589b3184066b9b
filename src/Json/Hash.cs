/*
 * A dictionary used as a JSON object, read from text and written back to text with MiniJSON.
 */
using System.Collections.Generic;

namespace Vellatix.Json {
	public class Hash : Dictionary<string, object> {
		public static Hash FromString(string str) {
			// Null or empty input gives an empty Hash, while parsed text that is not a Hash gives
			// null.
			return !str.IsNullOrEmpty() ?
				MiniJSON.jsonDecode(str) as Hash :
				new Hash();
		}

		public override string ToString() {
			return MiniJSON.jsonEncode(this);
		}
	}
}
