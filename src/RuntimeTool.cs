using UnityEngine;
using Vellatix.Json;

namespace Vellatix {
    /// <summary>
    /// One tool of the RuntimeTools window: while it is shown, Show lays out its controls in each OnGUI pass.
    /// Whether it is shown is the state RuntimeTools saves for it.
    /// </summary>
    public abstract class RuntimeTool : MonoBehaviour {
        public bool show;

        public abstract void Show();

        /// <summary>
        /// The toggle's text: the instance is named after its info.
        /// </summary>
        public string GetHeader() {
            return name;
        }

        public virtual void LoadState(Hash state) {
            show = state.GetBool("show", show);
        }

        public virtual void SaveState(Hash state) {
            state.Set("show", show);
        }

        protected bool Button(string text) {
            return GUILayout.Button(text);
        }
    }
}
