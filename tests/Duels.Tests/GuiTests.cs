using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vellatix;
using Vellatix.Binding;
using Xunit;

namespace Duels.Tests {
	public class GuiTests : Scene {
		private readonly GUIFrames _frames;
		private readonly GUIPopups _popups;

		public GuiTests() {
			Program.CreateScene();
			EngineHost.RunFrame();
			_frames = GUIFrames.instance;
			_popups = GUIPopups.instance;
		}

		private static IDBItem ViewItem(GUIForm form) {
			return form.GetComponentInChildren<GUIDBItemView>().dbItem;
		}

		[Fact]
		public void FrameGetsArgsAndClosingItBringsBackThePreviousWithSavedData() {
			var frameA = DB.GetItem<GUIFrameInfo>("TestFrameA");
			var frameB = DB.GetItem<GUIFrameInfo>("TestFrameB");
			var store = DB.GetItem("Store");
			_frames.Show(frameA, ShowOptions.None, store);
			Assert.True(EngineHost.RunUntil(() => _frames.IsShowed(frameA), 2));
			Assert.Same(store, ViewItem(_frames.GetFormInstance(frameA)));

			_frames.Show(frameB, ShowOptions.None, DB.GetItem("App"));
			Assert.True(EngineHost.RunUntil(() => _frames.IsShowed(frameB) && _frames.IsHided(frameA), 2));
			Assert.Contains("TestFrameB", Program.Screen());
			Assert.DoesNotContain("TestFrameA", Program.Screen());

			_frames.Hide(frameB);
			Assert.True(EngineHost.RunUntil(() => _frames.IsShowed(frameA) && _frames.IsHided(frameB), 2));
			Assert.Same(frameA, _frames.GetCurrentFrameInfo());
			// Frame A is not pooled: a new instance gets its item back from the saved data.
			Assert.Same(store, ViewItem(_frames.GetFormInstance(frameA)));
		}

		[Fact]
		public void PopupsShowTogetherAndHideAllKeepsForcedOne() {
			var popupA = DB.GetItem<GUIPopupInfo>("TestPopupA");
			var popupB = DB.GetItem<GUIPopupInfo>("TestPopupB");
			_popups.Show(popupA);
			_popups.Show(popupB, ShowOptions.Immediate, DB.GetItem("App"));
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(popupA));
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(popupB));

			_popups.HideAll();
			EngineHost.RunSeconds(1);
			Assert.Contains(popupB, _popups.GetCurrentPopups().Select(p => p.formInfo));
			Assert.Equal(GUILayerFormState.None, _popups.GetState(popupA));
		}

		[Fact]
		public void FormContextsOpenAndCloseWithTheForm() {
			var frameB = DB.GetItem<GUIFrameInfo>("TestFrameB");
			var popupA = DB.GetItem<GUIPopupInfo>("TestPopupA");
			frameB.contexts = new GUIFormInfo[] { popupA };
			_frames.Show(DB.GetItem<GUIFrameInfo>("TestFrameA"));
			_frames.Show(frameB);
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(popupA));
			_frames.GetCurrentFrame().Close();
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.None, _popups.GetState(popupA));
		}

		[Fact]
		public void AppearanceEffectPlaysForwardThenBack() {
			var frameB = DB.GetItem<GUIFrameInfo>("TestFrameB");
			_frames.Show(frameB);
			var form = _frames.GetFormInstance(frameB);
			EngineHost.RunFrames(3);
			var growing = form.transform.localScale.x;
			Assert.InRange(growing, 0.01f, 0.99f);
			Assert.True(EngineHost.RunUntil(() => _frames.IsShowed(frameB), 1));
			Assert.Equal(1f, form.transform.localScale.x, 3);

			_frames.Hide(frameB);
			EngineHost.RunFrames(3);
			Assert.InRange(form.transform.localScale.x, 0.01f, 0.99f);
			Assert.True(EngineHost.RunUntil(() => _frames.IsHided(frameB), 1));
		}

		[Fact]
		public void GameCountsOverlayShowsAndWarningsRunTheirCallbacks() {
			var connecting = DB.GetItem<GUIPopupInfo>("Connecting");
			Vellatix.Duels.GUIGame.instance.ShowConnectingPopup();
			Vellatix.Duels.GUIGame.instance.ShowConnectingPopup();
			Vellatix.Duels.GUIGame.instance.HideConnectingPopup();
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(connecting));
			Vellatix.Duels.GUIGame.instance.HideConnectingPopup();
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.None, _popups.GetState(connecting));

			var oks = 0;
			Vellatix.Duels.GUIGame.instance.ShowWarning("No keys", () => oks++);
			EngineHost.RunSeconds(1);
			Assert.Contains("warnintText=No keys", Program.Screen());
			// With no cancel callback, cancel does what OK does.
			UnityEngine.Object.FindObjectOfType<Vellatix.Duels.WarningGUIView>().CancelAction();
			EngineHost.RunSeconds(1);
			Assert.Equal(1, oks);
			Assert.DoesNotContain("No keys", Program.Screen());
		}

		public class Score : ItemModel {
			public float score => GetItem<float[]>()[0];
			public event Action<int> fired;
			public int pings;
			public void Fire(int x) { fired?.Invoke(x); }
			public void Ping() { pings++; }
		}

		private static void Set(object o, string field, object value) {
			o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
		}

		[Fact]
		public void ReceiversReadAndMessagesCallMembersByName() {
			var root = new GameObject("Binding");
			root.SetActive(false);
			var model = root.AddComponent<Score>();
			var group = root.AddComponent<CanvasGroup>();
			var link = root.AddComponent<DataReceiverLinkFloat>();
			Set(link, "_sourceProperty", PropertyDelegate.Create(model, "score"));
			Set(link, "_targetProperty", PropertyDelegate.Create(group, "alpha"));
			var translator = root.AddComponent<EventTranslator>();
			var ev = new EventDelegate();
			Set(ev, "_target", model);
			Set(ev, "_eventName", "fired");
			var ping = new MessageDelegate();
			Set(ping, "_target", model);
			Set(ping, "_methodName", "Ping");
			Set(translator, "_event", ev);
			Set(translator, "_messages", new[] { ping });
			root.SetActive(true);

			group.alpha = 0.9f;
			model.item = new[] { 0.25f };
			Assert.Equal(0.25f, group.alpha);
			model.ClearItem();
			model.item = new[] { 0.5f };
			Assert.Equal(0.5f, group.alpha);

			model.Fire(1);
			translator.enabled = false;
			model.Fire(2);
			Assert.Equal(1, model.pings);
		}
	}
}
