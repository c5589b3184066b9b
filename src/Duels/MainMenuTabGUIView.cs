/*
 * Shows one MainMenuTab as a list item. It gives the frame's title, the icon, the notice, a lock
 * while the tab's tutorial step is unfinished, a width based on selection, and whether neighbours
 * exist in the list. hasNewStuff calls checkNewStuff, which MainMenuGUIView assigns. The view
 * refreshes through OnDataChanged when its GUIListItem selection changes or a tutorial step
 * completes.
 */
using Vellatix.uGUI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
	public class MainMenuTabGUIView : GUIItemView
	{
		[SerializeField]
		private int _selectedWidth;
		[SerializeField]
		private int _unselectedWidth;

		/// <summary>
		/// Null when there is no GUIListItem. Then selected, hasPrev and hasNext are all false.
		/// </summary>
		private GUIListItem _listItem;

		public Func<bool> checkNewStuff;

		void Awake()
		{
			_listItem = GetComponent<GUIListItem>();
		}

		public bool selected
		{
			get {
				return _listItem != null && _listItem.selected;
			}
		}

		public Vector2 tabSize
		{
			get {
				// Only the width varies. The height is always 0.
				return new Vector2(selected ? _selectedWidth : _unselectedWidth, 0);
			}
		}

		public MainMenuTab tab
		{
			get {
				return GetItem<MainMenuTab>();
			}
		}

		public string title
		{
			get {
				return DBTextUtils.GetTitle(tab.frame);
			}
		}

		public Sprite icon
		{
			get {
				return tab.icon;
			}
		}

        public bool isItLocked
        {
            get
            {
                return (tab.lockedByTutorialStep != null && !tab.lockedByTutorialStep.IsCompleted());
            }
        }

		public bool hasNext
		{
			get {
				var list = GetComponentInParent<GUIList>();
				// With 4 items, index 3 gives 3 < 3, which is false: the last item has no next.
				return _listItem != null && list != null && _listItem.index < list.currentListItems.Count - 1;
			}
		}

		public bool hasPrev
		{
			get {
				return _listItem != null && _listItem.index > 0;
			}
		}

		public bool hasNewStuff
		{
			get {
				// Tabs with no check assigned never report new stuff.
				return checkNewStuff != null && checkNewStuff();
			}
		}

		public Duels.Notices.NoticeInfo noticeInfo
		{
			get {
				return tab.noticeInfo;
			}
		}

		private void OnEnable()
		{
			LocalTutorialController.LocalFrameTutorialStepCompleted += LocalTutorialController_LocalFrameTutorialStepCompleted;
            // Awake runs before OnEnable, so _listItem is already found at the first subscription.
            if (_listItem != null)
            {
                _listItem.updateSelection += OnDataChanged;
            }
		}

		private void OnDisable()
		{
			LocalTutorialController.LocalFrameTutorialStepCompleted -= LocalTutorialController_LocalFrameTutorialStepCompleted;
            if (_listItem != null)
            {
                _listItem.updateSelection -= OnDataChanged;
            }
		}

		private void LocalTutorialController_LocalFrameTutorialStepCompleted()
		{
			OnDataChanged ();
		}
    }
}
