/*
 * Keeps related forms open while the forms that list them are active. Whenever any layer's form
 * list changes, it collects the forms named in the relations of every active IGUIRelations form.
 * It then closes forms that have left that set and opens forms that are new to it. The new set is
 * kept so the next change can be compared against it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
	//This component used to trigger one form when other form opened
	public class GUIFormRelationManager : MonoBehaviour {
		HashSet<IGUIFormInfo> _activeForms = new HashSet<IGUIFormInfo>();

		/// <summary>
		/// The component listens to the static event only while it is enabled, so a disabled
		/// manager ignores form list changes.
		/// </summary>
		private void OnEnable() {
			GUIBaseLayer.formListChanged += OnModuleFormListChanged;
		}

		private void OnDisable() {
			GUIBaseLayer.formListChanged -= OnModuleFormListChanged;
		}

		void OnModuleFormListChanged(GUIBaseLayer module) {
				UpdateRelations();
		}

		[ContextMenu("Update relations")]
		public void UpdateRelations() {
			var newActiveForms = GetActiveForms();

			// Forms that are no longer required are closed before new ones are opened. Because the
			// comparison is made against the previous set, a form opened on an earlier pass is not
			// opened again.
			foreach (var form in _activeForms) {
				if (!newActiveForms.Contains(form)) {
					RemoveForm(form);
				}
			}

			foreach (var form in newActiveForms) {
				if (!_activeForms.Contains(form)) {
					AddForm(form);
				}
			}

			// The previous set is replaced rather than merged, so the next call compares against
			// exactly this result.
			_activeForms = newActiveForms;
		}

		HashSet<IGUIFormInfo> GetActiveForms() {
			var forms = new HashSet<IGUIFormInfo>();

			foreach (var module in GUIFormManager.layers) {
				var relatedForms = module.GetActiveForms().SelectOfType<IGUIRelations>();
				foreach (var form in relatedForms) {
					// The HashSet drops duplicates when several active forms list the same related
					// form.
					form.relations.ForEach(i => forms.Add(i));
				}
			}

			return forms;
		}

		void AddForm(IGUIFormInfo item) {
			var layer = GUIFormManager.GetLayer(item.layer);
			layer.OpenForm(item);
		}

		void RemoveForm(IGUIFormInfo item) {
			var layer = GUIFormManager.GetLayer(item.layer);
			layer.CloseForm(item);
		}
	}
}
