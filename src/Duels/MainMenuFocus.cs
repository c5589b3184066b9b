/*
 * Keeps the scroll focus and the menu controller's selection in step, in both directions. Each
 * frame, Update reads the ScrollFocus target. When it changes, it selects the matching form, or
 * the default form when nothing is focused. Going the other way, the controller's static events
 * move the focus to the selected item and call Select or Leave on the matching
 * ScrollrectAutoCloserPage. Both directions share _currentTransform, so a change that starts on
 * one side is not echoed back.
 */
using UnityEngine;

namespace Vellatix.Duels
{
	[RequireComponent(typeof(ScrollFocus))]
	public class MainMenuFocus : MonoBehaviour
	{
		public GUIMainMenuController menuController;

		private ScrollFocus _scrollFocus;
		/// <summary>
		/// Last transform synced either way. When focus selects a form, selectedMenuChanged calls
		/// back into SetFocusOnSelectedInternal, finds this same transform and stops.
		/// </summary>
		private RectTransform _currentTransform;

		void Awake()
		{
			_scrollFocus = GetComponent<ScrollFocus>();
		}

		void Update()
		{
			// Waits until the controller has built its tabs on first show.
			if (menuController == null || !menuController.isInitilized)
				return;

			var focusedTransform = _scrollFocus.focusTarget;
			UpdateFocusedMenuItem(focusedTransform);
		}

		private void UpdateFocusedMenuItem(RectTransform focusedTransform)
		{
			if (focusedTransform == _currentTransform)
				return;
			_currentTransform = focusedTransform;

			if (focusedTransform == null)
			{
				menuController.SelectMenu(menuController.defaultMenuForm);
				return;
			}

			var focusedMenuForm = GetMenuForm(focusedTransform);
			// Objects with neither component give null and keep the selection. _currentTransform
			// is already updated, so this object is not checked again until focus moves.
			if (focusedMenuForm == null)
				return;

			menuController.SelectMenu(focusedMenuForm);
		}

		private void OnEnable()
		{
			GUIMainMenuController.selectedMenuChanged += SetFocusOnSelected;
			GUIMainMenuController.menuSelected += OnMenuSelected;
			GUIMainMenuController.menuUnselected += OnMenuUnselected;
		}

		private void OnDisable()
		{
			GUIMainMenuController.selectedMenuChanged -= SetFocusOnSelected;
			GUIMainMenuController.menuSelected -= OnMenuSelected;
			GUIMainMenuController.menuUnselected -= OnMenuUnselected;
		}

		public void SetFocusOnSelected()
		{
			SetFocusOnSelectedInternal(false);
		}

		public void SetFocusOnSelectedImmediate()
		{
			SetFocusOnSelectedInternal(true);
		}

		private void SetFocusOnSelectedInternal(bool immediate)
		{
			var menuItem = menuController.selectedMenuForm;
			// Only direct children of the scroll content are searched.
			var transform = _scrollFocus.scrollRect.content.GetChildren().SelectOfType<RectTransform>().
				FirstOrDefault(i => GetMenuForm(i) == menuItem);
			// A selected form with no matching child leaves the focus alone. A null selection with
			// no match passes null on to SetFocusTarget.
			if (menuItem != null && transform == null)
				return;
			if (transform == _currentTransform)
				return;
			_currentTransform = transform;

			_scrollFocus.SetFocusTarget(transform, immediate);
		}

		private IGUIFormInfo GetMenuForm(Transform target)
		{
			// A GUIListItem takes priority, and its item is cast to MainMenuTab. Otherwise the
			// DBResource item is cast to the form type.
			var listItem = target.GetComponent<GUIListItem>();
			if (listItem != null)
				return ((MainMenuTab)listItem.item).frame;

			var resource = target.GetComponent<DBResource>();
			if (resource == null)
			{
				Debug.LogWarningFormat("No DBResource on {0}", target.GetPath());
				return null;
			}
			return (IGUIFormInfo)resource.item;
		}

		private void OnMenuSelected(IGUIFormInfo formInfo)
		{
			var scrollPage = GetScrollRectPage(formInfo);
			if (scrollPage != null)
			{
				scrollPage.Select();
			}
		}

		private void OnMenuUnselected(IGUIFormInfo formInfo)
		{
			var scrollPage = GetScrollRectPage(formInfo);
			if (scrollPage != null)
			{
				scrollPage.Leave();
			}
		}

		private ScrollrectAutoCloserPage GetScrollRectPage(IGUIFormInfo formInfo)
		{
			// Returns the first child whose page, found on the child or below it, carries the
			// form, or null if none does.
			foreach (var child in _scrollFocus.scrollRect.content.GetChildren())
			{
				var scrollPage = child.GetComponentInChildren<ScrollrectAutoCloserPage>();
				if (scrollPage == null)
					continue;
				if (scrollPage.GetDBItem<IGUIFormInfo>() == formInfo)
				{
					return scrollPage;
				}
			}
			return null;
		}
	}
}
