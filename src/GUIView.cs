/*
 * Base class for views owned by a GUIGroupViews parent, tracking whether the view is shown or
 * hidden. Show and Hide first run the init check and reject a repeat of the current state with a
 * logged error. Otherwise they call the OnShow or OnHide hook and raise a data change. Refresh
 * calls OnRefresh and raises a data change whatever the state.
 */
using UnityEngine;

namespace Vellatix {
	public abstract class GUIView : GUIBehaviour, IGUIView {
		[System.NonSerialized]
		public GUIGroupViews parent;

		[SerializeField] int _priority = 0;

		public int priority => _priority;

		/// <summary>
		/// Both flags start false, so a new view accepts either Show or Hide as its first call.
		/// </summary>
		bool _showed;
		bool _hided;

		/// <summary>
		/// Starts true so that the first unforced CheckInit still checks the parent.
		/// </summary>
		bool _changed = true;

		public bool showed => _showed;
		public bool hided => _hided;

		public override bool sourceEnabled => showed;

		public void CheckInit(bool force) {
			if (!_changed && !force) {
				return;
			}

			// A missing parent is only logged; the view carries on and the flag is still cleared.
			if (parent == null) {
				PrintError("no parent");
			}

			_changed = false;
		}

		public void Show() {
			CheckInit(false);

			if (_showed) {
				PrintError("already showed");
				return;
			}

			_hided = false;
			_showed = true;

			OnShow();
			OnDataChanged();
		}

		public void Hide() {
			CheckInit(false);

			if (_hided) {
				PrintError("already hided");
				return;
			}

			_showed = false;
			_hided = true;
			OnHide();

			OnDataChanged();
		}

		protected void PrintError(string error) {
			// Logs in the form "<error> in <path>/<type name>". The path is built from this
			// transform, passing the parent's transform, or null when there is no parent.
			Debug.LogErrorFormat("{2} in {1}/{0}", GetType().Name, transform.GetPath(parent != null ? parent.transform : null), error);
		}

		protected virtual void OnShow() {
		}
		protected virtual void OnHide() {
		}

		public virtual void OnParams(object[] args) {
		}

		public void Refresh() {
			OnRefresh();
			OnDataChanged();
		}

		protected virtual void OnRefresh() {
		}

		public T GetOwner<T>() where T : GUIGroupViews {
			// A direct cast: it returns null when there is no parent and throws when the parent is
			// a different group type.
			return (T) parent;
		}

		protected void SendMessageToOwner(System.Action<GUIGroupViews> action) {
			SendMessageToOwner<GUIGroupViews>(action);
		}
		protected void SendMessageToOwner<T>(System.Action<T> action)where T:GUIGroupViews {
			var view = GetOwner<T>();
			// Does nothing when the view has no owner.
			if (view != null) {
				action.Invoke(view);
			}
		}

		string IGUIView.name => name;
	}
}
