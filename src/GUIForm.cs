/*
 * Runs a window's show and hide lifecycle as a small state machine over GUIFormState flags. Show
 * and Hide first check that the current state allows the transition, collect the appearance
 * components and set the in-between state. ChangeAppearance then starts every component and sets
 * the final state, either at once or from a coroutine once all components report ready. The form
 * also forwards show, hide, runtime parameters and save or load calls to its child views, keeping
 * each view's saved data under a key built from its name and type.
 */
namespace Vellatix
{
    using System;
    using System.Collections.Generic;

    using Vellatix.Json;

    using UnityEngine;

    /// <summary>
    /// Модуль - окно.
    /// </summary>
    public class GUIForm : GUIGroupViews
    {
        /// <summary>
        /// Raised after every state assignment, once OnStateChanged and OnDataChanged have run.
        /// </summary>
        public event Action stateChanged;

        /// <summary>
        /// Компоненты появления окна.
        /// </summary>
        private readonly List<IFormAppearance> _appearanceComponents = new List<IFormAppearance>(5);

        private GUIFormState _state;

        /// <summary>
        /// Контроллер окна.
        /// </summary>
        public GUIBaseLayer module { get; set; }

        /// <summary>
        /// Информация об окне.
        /// </summary>
        public IGUIFormInfo formInfo { get; set; }

        /// <summary>
        /// Состоение окна.
        /// </summary>
        public GUIFormState state
        {
            get
            {
                return this._state;
            }

            private set
            {
                // The field is written before any notification so handlers read the new state;
                // there is no equality check, so assigning the same state again still notifies.
                this._state = value;
                this.OnStateChanged();
                OnDataChanged();
                this.stateChanged.SafeInvoke();
            }
        }

        /// <summary>
        /// Records whether the component list has been filled, so collection normally happens only
        /// once.
        /// </summary>
        private bool _hasAppearanceComponents;

        /// <summary>
        /// Pending readiness wait, kept so that a later transition can cancel it.
        /// </summary>
        private Coroutine _appearanceWait;

        /// <summary>
        /// Shown state.
        /// </summary>
        public bool showed => this._state.IsFlag(GUIFormState.Showed);

        /// <summary>
        /// Hidden state.
        /// </summary>
        public bool hided => this._state.IsFlag(GUIFormState.Hided);

        /// <summary>
        /// Show proccess.
        /// </summary>
        public bool showing => this._state.IsFlag(GUIFormState.Showing);

        /// <summary>
        /// Hide proccess
        /// </summary>
        public bool hiding => this._state.IsFlag(GUIFormState.Hiding);

        /// <summary>
        /// Получаем контроллеры с анимацией и другими плавными заходами/уходами окна.
        /// </summary>
        protected void InitAppearanceComponents()
        {
            // The list is reused after the first fill unless dynamicGroup is set, in which case it
            // is rebuilt on every transition.
            if (this._hasAppearanceComponents && !this.dynamicGroup)
            {
                return;
            }
            
            // The list overload refills the existing list and includes inactive children; entries
            // whose objects fail IsParent are then removed.
            GetComponentsInChildren(true, this._appearanceComponents);
            this._appearanceComponents.RemoveAll(e => !IsParent(e.gameObject));

            this._hasAppearanceComponents = true;
        }

        /// <summary>
        /// Проверяет состояние окна.
        /// </summary>
        /// <returns></returns>
        protected bool CheckState(GUIFormState correctStates)
        {
            // The current state is tested against a mask of allowed states, e.g. Show passes from
            // Hided against Hided | Hiding.
            if (correctStates.IsFlag(this._state))
            {
                return true;
            }

            // Expands the mask into its single states, used only for the error message.
            var correctStatesLog = EnumUtils.GetValues<GUIFormState>().Where(s => correctStates.IsFlag(s)).PrintAll();
            Debug.LogError($"GUIObject {this.name} has state {this._state}, require {correctStatesLog}");

            return false;
        }

        /// <summary>
        /// Вызывается при изменении состояния.
        /// </summary>
        protected virtual void OnStateChanged() { }

        private void ChangeAppearance(bool show, bool immediate, Action onFinish)
        {
            // Cancelling the previous wait stops an interrupted show from running PostShow during
            // a later hide, which would set the state back to Showed.
            if (this._appearanceWait != null)
            {
                this.StopCoroutine(this._appearanceWait);
            }

            this._appearanceComponents.ForEach(i =>
            {
                if (show)
                {
                    i.Show(immediate);
                }
                else
                {
                    i.Hide(immediate);
                }
            });

            // All returns true for an empty list, so with no appearance components onFinish runs
            // synchronously and Show returns with the state already Showed.
            if (this._appearanceComponents.All(i => i.isReady))
            {
                onFinish();
            }
            else
            {
                // Otherwise onFinish is deferred until no component is still reporting not ready.
                this._appearanceWait = this.WaitWhile(i => this._appearanceComponents.Any(j => !j.isReady), onFinish);
            }
        }

        public bool Show(bool immediate)
        {
            if (!PreShow())
            {
                return false;
            }

            this.ChangeAppearance(true, immediate, PostShow);
            return true;
        }

        private bool PreShow()
        {
            // Showing is allowed from Hided or in the middle of Hiding, so a hide can be reversed;
            // from Showed or Showing this logs an error and returns false.
            if (!this.CheckState(GUIFormState.Hided | GUIFormState.Hiding))
            {
                return false;
            }

            this.InitAppearanceComponents();
            this.state = GUIFormState.Showing;

            return true;
        }

        private void PostShow()
        {
            this.state = GUIFormState.Showed;
        }

        public bool Hide(bool immediate)
        {
            if (!PreHide())
            {
                return false;
            }

            this.ChangeAppearance(false, immediate, PostHide);
            return true;
        }

        private bool PreHide()
        {
            // Mirrors PreShow: hiding is allowed from Showed or Showing, so a show still in
            // progress can be reversed.
            if (!this.CheckState(GUIFormState.Showed | GUIFormState.Showing))
            {
                return false;
            }

            this.InitAppearanceComponents();
            this.state = GUIFormState.Hiding;

            return true;
        }

        private void PostHide()
        {
            this.state = GUIFormState.Hided;
        }

        /// <summary>
        /// Views enter.
        /// </summary>
        public void ShowViews()
        {
            this.SendMessageToViews(v => v.Show());
        }

        /// <summary>
        /// Views leave.
        /// </summary>
        public void HideViews()
        {
            this.SendMessageToViews(v => v.Hide());
        }

        /// <summary>
        /// Вызывается при передачи рантайм параметров.
        /// </summary>
        /// <param name="args"></param>
        public void SetViewsParams(object[] args)
        {
            // Null or empty argument arrays are not sent, so views only receive OnParams when
            // there is something to pass.
            if (args != null && args.Length > 0)
            {
                this.SendMessageToViews(v => v.OnParams(args));
            }
        }

        /// <summary>
        /// Load data.
        /// </summary>
        public void LoadViewsData(IDictionary<string, object> data)
        {
            this.SendMessageToViews<IGUIViewSavable>(v => v.OnLoadData(GetViewData(v, data)));
        }

        /// <summary>
        /// Saves data.
        /// </summary>
        public void SaveViewsData(IDictionary<string, object> data)
        {
            this.SendMessageToViews<IGUIViewSavable>(v => v.OnSaveData(GetViewData(v, data)));
        }

        /// <summary>
        /// Each savable view reads and writes its own child dictionary, stored under the key from
        /// GetDataCode.
        /// </summary>
        private static IDictionary<string, object> GetViewData(IGUIView view, IDictionary<string, object> data)
        {
            return data.GetChildOrCreate(GetDataCode(view));
        }

        /// <summary>
        /// Возвращает имя для хранения сохраняемых/загружаемых данных.
        /// </summary>
        public static string GetDataCode(IGUIView view)
        {
            // A view named "Score" of type ScoreView gets the key "Score.ScoreView", so two views
            // with the same name and type share one entry.
            return view.name + "." + view.GetType().Name;
        }

        public void Close()
        {
            // module and formInfo must already be assigned; the owning layer then closes the form.
            this.module.CloseForm(this.formInfo);
        }
    }
}
