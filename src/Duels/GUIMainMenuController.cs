/*
 * Keeps track of which main-menu form is selected from a configured list of form references, and
 * builds one MainMenuTab per form the first time the view is shown. Every selection change goes
 * through SelectMenu. It ignores re-selecting the current form, then raises the static
 * selectedMenuChanged, menuUnselected (with the previous form) and menuSelected (with the new one)
 * events, and calls OnDataChanged. The static _savedFormInfo carries the selection from a hide to
 * the next show. The IGUIViewSavable pair stores and restores the selection under the
 * "selectedForm" key.
 */
using Vellatix;
using Vellatix.Collections;
using Vellatix.Ghosts.Interactables;
using Vellatix.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Vellatix.Duels
{
	public class GUIMainMenuController : GUIView, IGUIViewSavable
	{
		public static event Action selectedMenuChanged;
		public static event Action<IGUIFormInfo> menuSelected;
		public static event Action<IGUIFormInfo> menuUnselected;

		/// <summary>
		/// The order of these references sets the tab order and the order SelectWithDelta steps
		/// through.
		/// </summary>
		[NotNullField, NotEmptyFiled, SerializeField]
		[DBItemReferenceSettings(typeof(IGUIFormInfo))]
		private DBItemReference[] _menuForms;

		[NotNullField, SerializeField]
		[DBItemReferenceSettings(typeof(IGUIFormInfo))]
		private DBItemReference _defaultSelectedMenu;

		/// <summary>
		/// Static, so it is shared by every instance: the form left selected at the last hide is
		/// restored by whichever controller shows next.
		/// </summary>
		private static IGUIFormInfo _savedFormInfo;
		private IGUIFormInfo _selectedMenuForm;
		private List<MainMenuTab> _menuTabs = new List<MainMenuTab>();
		private bool _initialized;

		public SelectionCollection<IGUIFormInfo> menuForms
		{
			get {
				return _menuForms.ToSelectionCollection(DBItemReferenceUtils.Get<IGUIFormInfo>);
			}
		}
		public IGUIFormInfo defaultMenuForm
		{
			get {
				return DBItemReferenceUtils.Get<IGUIFormInfo>(_defaultSelectedMenu);
			}
		}
		public IGUIFormInfo selectedMenuForm
		{
			get {
				return _selectedMenuForm;
			}
			set {
				SelectMenu(value);
			}
		}
		public ReadOnlyCollection<MainMenuTab> menuTabs
		{
			get {
				return _menuTabs.AsReadOnly();
			}
		}
		public MainMenuTab defaultMenuTab
		{
			get {
				return GetMenuTab(defaultMenuForm);
			}
		}
		public MainMenuTab selectedMenuTab
		{
			get {
				return GetMenuTab(_selectedMenuForm);
			}
			set {
				SelectMenu(value);
			}
		}
		public bool isInitilized
		{
			get {
				return _initialized;
			}
		}

		[ContextMenu("Recreate menu")]
		public void RecreateMenu()
		{
			// Clearing first lets the context menu rebuild the list without duplicates. One tab is
			// loaded per form, in menuForms order.
			_menuTabs.Clear();
			foreach (var menuForm in menuForms)
			{
				_menuTabs.Add(DBUtils.Load<MainMenuTab>(menuForm, "Tab"));
			}
		}

		public MainMenuTab GetMenuTab(IGUIFormInfo formInfo)
		{
			// Returns null when no tab's frame matches, for example before the first show has
			// built the tabs.
			return menuTabs.FirstOrDefault(i => i.frame == formInfo);
		}

		protected override void OnShow()
		{
			if (!_initialized)
			{
				RecreateMenu();
				_initialized = true;
			}
			var defaultFormInfo = _savedFormInfo != null ? _savedFormInfo : defaultMenuForm;
			// Resetting the field stops SelectMenu's equality check from skipping, so the events
			// fire again on every show, unless the target is null.
			_selectedMenuForm = null;
			SelectMenu(defaultFormInfo);
		}

		protected override void OnHide()
		{
			_savedFormInfo = selectedMenuForm;
		}

		#region Select

		public void SelectMenu(MainMenuTab menuTab)
		{
			SelectMenu(menuTab.frame);
		}

		public void SelectMenu(IGUIFormInfo formInfo)
		{
			// Re-selecting the current form is a no-op and raises no events.
			if (_selectedMenuForm == formInfo)
				return;

			var prevSelectedMenuForm = _selectedMenuForm;
			_selectedMenuForm = formInfo;

			selectedMenuChanged.SafeInvoke();
			menuUnselected.SafeInvoke(prevSelectedMenuForm);
			menuSelected.SafeInvoke(formInfo);

			OnDataChanged();
		}

		public void SelectNext()
		{
			SelectWithDelta(1);
		}

		public void SelectPrev()
		{
			SelectWithDelta(-1);
		}

		public void SelectWithDelta(int delta)
		{
			// With forms [A, B, C] and B selected (index 1), delta 1 gives 2 and selects C. From
			// C, index 3 is out of range and nothing changes, so there is no wrap-around.
			var index = menuForms.IndexOf(selectedMenuForm);
			var otherIndex = index + delta;
			if (menuForms.HasIndex(otherIndex))
			{
				SelectMenu(menuForms[otherIndex]);
			}
		}
		#endregion

		#region IGUIViewSavable

		public void OnLoadData(IDictionary<string, object> hash)
		{
			// null is the fallback value, and selecting null clears the selection.
			var selectedFormInfo = hash.GetDBItem("selectedForm", (IGUIFormInfo)null);
			SelectMenu(selectedFormInfo);
		}

		public void OnSaveData(IDictionary<string, object> hash)
		{
			hash.Set("selectedForm", _selectedMenuForm);
		}

		#endregion
	}
}
