using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// Loads an asset from Resources. Immediate loads at once in Start, so result is ready right
	/// after it; otherwise it is done when the async request is.
	/// </summary>
	public class LoadResourceRequest<T> : LoadAssetRequest<T> where T : Object {
		private T _result;
		private ResourceRequest _request;

		public LoadResourceRequest(string path, bool immediate) : base(path, immediate) {}

		public override bool done { get { return _request == null ? started : _request.isDone; } }
		public override T result { get { return _request == null ? _result : _request.asset as T; } }

		protected override bool StartJob() {
			if (immediate) {
				_result = Resources.Load<T>(path);
			} else {
				_request = Resources.LoadAsync<T>(path);
			}
			return true;
		}
	}
}
