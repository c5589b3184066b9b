/*
 * Collects the GUIView components this group owns directly, meaning views whose nearest
 * GUIGroupViews above them is this group. It sorts them by priority and sets their parent to this
 * group. A static group collects only once. A dynamic group collects again on every InitGroup
 * call, and SendMessageToViews makes that call before each broadcast, so views added later are
 * picked up. Broadcasts skip views that are not alive and force each view's init check before the
 * action runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix {
    public class GUIGroupViews : GUIBehaviour {
        [SerializeField] bool _dynamicGroup = false;

        private bool _inited = false;

        readonly List<GUIView> _views = new List<GUIView>(5);

        public IEnumerable<GUIView> views => _views.AsReadOnly();

        public override bool sourceEnabled => true;
        protected bool dynamicGroup => _dynamicGroup;

        void Awake() {
            InitGroup();
        }

        void InitGroup() {
            // A static group stops after its first pass; a dynamic group continues and rebuilds
            // its list.
            if (_inited && !_dynamicGroup) {
                return;
            }

            // Old views are detached first, so a view that is not found again keeps no stale
            // parent reference.
            foreach (var view in _views) {
                view.parent = null;
            }
            _views.Clear();

            // Inactive children are included, so hidden views still join the group.
            this.GetComponentsInChildren(true, _views);
            //filter childs of childs
            _views.RemoveAll(v => !this.IsParent(v.gameObject));

            // Orders the views by their priority field, and this order is the order in which
            // broadcasts reach them.
            _views.Sort(v => v.priority);

            foreach (var view in _views) {
                view.parent = this;
            }

            // Init runs after parents are assigned. For a dynamic group it runs again on every
            // rebuild, not just once.
            Init();
            _inited = true;
        }

        protected virtual void Init() {
        }

        protected void SendMessageToViews(Action<GUIView> action) {
            SendMessageToViews<GUIView>(action);
        }

        protected void SendMessageToViews<T>(Action<T> action) where T : class, IGUIView {
            InitGroup();

            // Views that are not alive or are not of type T are skipped. The forced CheckInit logs
            // an error for any view that has no parent.
            foreach (var view in _views.Where(ObjectUtils.IsAlive).SelectOfType<T>()) {
                (view as GUIView)?.CheckInit(true);
                action.Invoke(view);
            }
        }

        public void RefreshViews() {
            SendMessageToViews((GUIView v) => {
                v.Refresh();
            });
        }

        public bool IsParent(GameObject go) {
            // The search includes inactive objects and the object itself, so the owner is the
            // nearest group at or above the object.
            var parent = go.GetComponentInParent<GUIGroupViews>(true);
            return parent == this;
        }
    }
}
