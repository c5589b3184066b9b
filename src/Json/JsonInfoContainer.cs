using System.Collections.Generic;

namespace Vellatix.Json {
	/// <summary>
	/// JSON object whose DB item is stored by name under "info".
	/// </summary>
	public class JsonInfoContainer<TInfo> : IJsonCoding, IJsonDecoding where TInfo : class, IDBItem {
		public TInfo info { get; protected set; }

		public virtual void Decode(IDictionary<string, object> jsonObject) {
			info = jsonObject.GetDBItem<TInfo>("info");
		}

		public virtual void Encode(IDictionary<string, object> jsonObject) {
			jsonObject.Set("info", info);
		}
	}
}
