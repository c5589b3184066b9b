/*
 * Builds one stacked page per configured GUIFrameInfo inside a ScrollrectAutoCloser and tracks the
 * selected tab index. OnShow shows the loading screen and restores the index cached statically at
 * the last hide. It then runs C_CreateTabs, which destroys the old pages, clones and sizes each
 * frame prefab, wires "new stuff" checks into the tab views and shows nested views. Once loaded is
 * set through OnScrollDragEnded, base.OnShow runs and the loading screen hides. Tabs locked by
 * unfinished tutorial steps are passed to the scroll rect as indexes.
 */
using Vellatix.uGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
	public class MainMenuGUIView : GUIView
	{
		[SerializeField]
		private int _selectedTabIndex;
		[SerializeField]
		private GUIFrameInfo[] _frameInfos;
		[SerializeField]
		private RectTransform _content;
		[SerializeField]
		private ScrollrectAutoCloser _scrollRect;

		private List<GUIFrame> _spawnedFrames;
		private bool _fromMe = true;
		private GUIFrameInfo _rankingFrameInfo;
		private bool _creatingTabs = true;

		public MainMenuTab[] tabs
		{
			get {
				// Loads a new array on every access. tabs[i] belongs to _frameInfos[i], which is
				// also the page order.
				return _frameInfos.Select(f => DBUtils.Load<MainMenuTab>(f, "Tab")).ToArray();
			}
		}

		public MainMenuTab selectedTab
		{
			get {
				// With 3 tabs and index 5, this returns tabs[0]. With no tabs, it returns null.
				return tabs.Length > 0 ? (selectedTabIndex >= tabs.Length ? tabs[0] : tabs[selectedTabIndex]) : null;
			}
		}

		public int selectedTabIndex
		{
			get {
				return _selectedTabIndex;
			}
		}

		public bool loaded
		{
			get; private set;
		}

		private void OnEnable()
		{
			LocalTutorialController.LocalFrameTutorialStepCompleted += UpdateLockedScreens;
		}

		private void OnDisable()
		{
			LocalTutorialController.LocalFrameTutorialStepCompleted -= UpdateLockedScreens;
		}

		private void UpdateLockedScreens()
		{
			var indexes = new List<int>();
			var lockedTabs = tabs.Where(t => t.lockedByTutorialStep != null && !t.lockedByTutorialStep.IsCompleted());
			lockedTabs.ForEach(t => 
			{
				if (t != null)
				{
					// These are positions in the tabs order, which match the page positions in the
					// scroll rect.
					indexes.Add(tabs.FirstIndexOf(t));
				}
			});
			_scrollRect.UpdateLockedIndexes(indexes.ToArray());
		}

		void Start()
		{
			OnDataChanged();
			UpdateLockedScreens();
		}

		protected override void OnShow()
		{
			loaded = false;
			GUIGame.instance.ShowDefaultLoadingScreen();
			
			// -1 means no hide has happened yet. Otherwise the tab from the last hide of any
			// instance is resumed.
			if (_cachedIndex != -1)
			{
				_selectedTabIndex = _cachedIndex;
				_fromMe = true;
			}

			StartCoroutine(C_CreateTabs(() =>
			{
				base.OnShow();
				GUIGame.instance.HideDefaultLoadingScreen ();

				OnDataChanged();
			}));
		}

		private static int _cachedIndex = -1;

		private IEnumerator C_CreateTabs(Action onFinish)
		{
			_creatingTabs = true;
			// Destroy takes effect at the end of the frame, and the yield below lets that happen
			// before new pages are added.
			_content.GetChildren().ForEach(c => {
				Destroy(c.gameObject);
			});

			if (_spawnedFrames == null)
			{
				_spawnedFrames = new List<GUIFrame>();
			}
			else
			{
				_spawnedFrames.Clear();
			}

			yield return 0;

			foreach (var frameInfo in _frameInfos)
			{
				var frame = DBUtils.Load<GUIFrame>(frameInfo, "Prefab").Clone();
				var scrollPage = frame.GetComponent<ScrollrectAutoCloserPage>();
				if (scrollPage == null)
				{
					scrollPage = frame.gameObject.AddComponent<ScrollrectAutoCloserPage>();
				}

				frame.transform.SetParent(_content);
				frame.transform.localScale = Vector3.one;
				var frameScreenSize = frame.gameObject.AddComponent<GUIScreenSize>();
				frameScreenSize.heightAdditional = -298;
				var layoutElement = frame.gameObject.AddComponent<LayoutElement>();
				// The height is read one frame after GUIScreenSize is attached, then copied into
				// the LayoutElement.
				yield return 0;
				layoutElement.preferredHeight = frame.transform.rectTransform().sizeDelta.y;
				_spawnedFrames.Add(frame);
				UIOptimizedCanvas.AddToPoint(frame.transform);

				// Only inventory, masteries and ranking pages get a new-stuff check.
				if (frame.GetComponent<InventoryGUIView>())
				{
					SetTabCallback(frameInfo, Singleton<ProfileLocalData>.instance.HasUnseen);
				}
				else if (frame.GetComponent<MasteriesGUIView>())
				{
					SetTabCallback(frameInfo, frame.GetComponent<MasteriesGUIView>().HasUnseenMasteries);
				}
				else if (frame.GetComponentInChildren<RankBaseGUIView>())
				{
					_rankingFrameInfo = frameInfo;
					// Added once per view, however often it is shown, and removed when the view is destroyed.
					RankingController.OnRefresh -= RankingController_OnRefresh;
					RankingController.OnRefresh += RankingController_OnRefresh;
					// True only while the ranking tab is not selected and the seen rank differs
					// from the current place (-1 when inactive). For example, seen 12 and place 9
					// gives true.
					SetTabCallback(frameInfo, () => _selectedTabIndex != _frameInfos.FirstIndexOf(_rankingFrameInfo) && Singleton<ProfileLocalData>.instance.rankSeen != ((!Singleton<RankingController>.instance.rankBase.isActive) ? (-1) : Singleton<RankingController>.instance.rankBase.place));
				}
			}

			yield return 0;

			_spawnedFrames.ForEach(frame => {
				if (!frame.showed)
				{
					// Pages already shown are skipped, and inside the others only views not yet
					// shown get Show.
					frame.GetComponentsInChildren<GUIView>().Where(view => !view.showed).ForEach(view => {
						view.Show();
					});
				}
			});

			// From here on, OnScrollDragEnded may set loaded.
			_creatingTabs = false;

			_scrollRect.Recalculate();
			OnDataChanged();

			// onFinish, and so base.OnShow and hiding the loading screen, waits for
			// OnScrollDragEnded to set loaded.
			while(!loaded)
			{
				yield return 0;
			}

			onFinish.SafeInvoke();
		}

		private void RankingController_OnRefresh()
		{
			if (_selectedTabIndex != _frameInfos.FirstIndexOf(_rankingFrameInfo))
			{
				OnDataChanged();
			}
		}

		private void OnDestroy()
		{
			RankingController.OnRefresh -= RankingController_OnRefresh;
		}

		/// <summary>
		/// has new stuff callback
		/// </summary>
		private void SetTabCallback(GUIFrameInfo frameInfo, Func<bool> hasNewStuff)
		{
			// Sets the check of every tab view bound to this frame; a later show replaces it with
			// the check of its new frame.
			foreach(var tab in tabs)
			{
				if (tab.frame == frameInfo)
				{
					var mainMenuTabViews = GetComponentsInChildren<MainMenuTabGUIView>();
					foreach(var mainMenuTabView in mainMenuTabViews)
					{
						if (mainMenuTabView.tab == tab)
						{
							mainMenuTabView.checkNewStuff = hasNewStuff;
						}
					}
				}
			}
		}

		public void OnSelect(MainMenuTab tab)
		{
			OnSelectIndex(Array.IndexOf(tabs, tab));
		}

		public void OnSelectIndex(int newSelectedTabIndex)
		{
			// Entering or leaving the ranking tab stores the current place as seen, which turns
			// that tab's new-stuff check off.
			if (_selectedTabIndex == _frameInfos.FirstIndexOf(_rankingFrameInfo) || newSelectedTabIndex == _frameInfos.FirstIndexOf(_rankingFrameInfo))
			{
				Singleton<ProfileLocalData>.instance.rankSeen = ((!Singleton<RankingController>.instance.rankBase.isActive) ? (-1) : Singleton<RankingController>.instance.rankBase.place);
			}

			_selectedTabIndex = newSelectedTabIndex;
			OnDataChanged();
		}

		protected override void OnHide()
		{
			// Static, so the next OnShow of any instance resumes this tab.
			_cachedIndex = _selectedTabIndex;

			base.OnHide();
		}

		public void OnScrollDragEnded()
		{
			if (_creatingTabs)
				return;

			loaded = true;
			// While _fromMe is set, a call only clears it. The next call sets it again and
			// refreshes, so refreshing calls alternate.
			if (_fromMe)
			{
				_fromMe = false;
				return;
			}

			if (!_fromMe)
			{
				_fromMe = true;
				OnDataChanged();
			}
		}
	}
}
