/*
 * Runs each form of a GUI layer through a lifecycle. Every form info maps to an ElementData record
 * that holds its instance, a state (None, Showing, Ready or Hiding) and the coroutine that drives
 * its current transition. OpenForm and CloseForm change the state and the active set at once, call
 * a virtual hook, stop any running transition and start a show or hide coroutine; that coroutine
 * sets the final state later. The show coroutine loads the prefab when no instance exists yet,
 * while the hide coroutine destroys the instance and drops the record. Static events fire around
 * each transition, and Clear tears everything down at once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix
{
    public class GUIDefaultLayer : GUIBaseLayer
    {
        /// <summary>
        /// Static, so handlers see transitions from every GUIDefaultLayer instance, not only the
        /// one they subscribed through.
        /// </summary>
        public static event Action<IGUIFormInfo> beforeShow;
        public static event Action<IGUIFormInfo> afterShow;
        public static event Action<IGUIFormInfo> beforeHide;
        public static event Action<IGUIFormInfo> afterHide;

        /// <summary>
        /// Holds a record for each form that is showing, shown or hiding; the hide coroutine or
        /// Clear removes it, so a missing key means state None.
        /// </summary>
        private readonly Dictionary<IGUIFormInfo, ElementData> _formElements = new Dictionary<IGUIFormInfo, ElementData>();
        /// <summary>
        /// A form counts as active from OpenForm until CloseForm, whether or not its show or hide
        /// animation has finished.
        /// </summary>
        private readonly HashSet<IGUIFormInfo> _activeForms = new HashSet<IGUIFormInfo>();

        /// <summary>
        /// Passed to DBUtils.LoadRequest when a form's prefab is loaded because its record has no
        /// instance.
        /// </summary>
        public bool loadPrefabImmediate;
        /// <summary>
        /// When set, each show coroutine waits until no form in this layer is hiding before it
        /// loads or shows its form.
        /// </summary>
        public bool lockOnHiding;

        public override IEnumerable<IGUIFormInfo> GetActiveForms()
        {
            return _activeForms;
        }

        #region Open
        /// <summary>
        /// A form that is Ready or Showing only moves to the front, and false is returned. A form
        /// in None or Hiding is marked Showing and gets a new show coroutine; reopening during a
        /// hide cancels that hide and reuses the instance still in the record.
        /// </summary>
        public override bool OpenForm(FormData formData)
        {
            var item = formData.item;
            var state = GetState(item);

            if (state == GUILayerFormState.Ready)
            {
                PlaceFormToTop(item);
                return false;
            }
            if (state == GUILayerFormState.Showing)
            {
                PlaceFormToTop(item);
                return false;
            }

            var elementData = GetElementData(item, true);
            elementData.state = GUILayerFormState.Showing;
            _activeForms.Add(item);

            // The hook runs after the record is Showing and added to the active set, so subclasses
            // already see the new state.
            OnOpenForm(formData);

            if (elementData.coroutine != null)
            {
                // Stopping the earlier transition keeps two coroutines from driving the same
                // instance.
                StopCoroutine(elementData.coroutine);
            }

            elementData.coroutine = StartCoroutine(C_ShowElement(formData, elementData));

            OnFormListChanged();

            return true;
        }

        /// <summary>
        /// Moving the instance to the end of its parent's children makes Unity draw it last, on
        /// top. Nothing happens if there is no record or no instance yet.
        /// </summary>
        protected void PlaceFormToTop(IGUIFormInfo formInfo)
        {
            var elementData = GetElementData(formInfo, false);
            if (elementData == null)
            {
                return;
            }
           
            var form = elementData.component;
            if (form != null)
            {
                form.transform.SetAsLastSibling();
            }
        }

        protected virtual void OnOpenForm(FormData formData)
        {
        }
        #endregion

        #region Close
        /// <summary>
        /// Forms with no record, or already hiding, are refused. A Showing or Ready form is marked
        /// Hiding, leaves the active set and gets a hide coroutine that replaces any show still
        /// pending.
        /// </summary>
        public override bool CloseForm(FormData formData)
        {
            var item = formData.item;
            var state = GetState(item);

            if (state == GUILayerFormState.None)
            { 
                return false;
            }

            if (state == GUILayerFormState.Hiding)
            {
                return false;
            }

            var elementData = GetElementData(item, true);
            elementData.state = GUILayerFormState.Hiding;
            _activeForms.Remove(item);

            OnCloseForm(formData);

            if (elementData.coroutine != null)
            {
                StopCoroutine(elementData.coroutine);
            }

            elementData.coroutine = StartCoroutine(C_HideElement(formData, elementData));

            OnFormListChanged();

            return true;
        }

        protected virtual void OnCloseForm(FormData formData)
        {
        }
        #endregion

        /// <summary>
        /// Looks up the record; with create true a missing one is added and returned, otherwise
        /// null comes back.
        /// </summary>
        protected ElementData GetElementData(IGUIFormInfo formInfo, bool create)
        {
            ElementData elementData;
            if (!_formElements.TryGetValue(formInfo, out elementData))
            {
                if (create)
                {
                    elementData = new ElementData
                        { item = formInfo };
                    _formElements.Add(formInfo, elementData);
                }
            }
            return elementData;
        }

        /// <summary>
        /// Fires beforeShow and waits, if lockOnHiding asks for it. It creates an instance only
        /// when the record has none, plays the show and yields each frame while form.showing is
        /// true. It then marks the record Ready and fires afterShow.
        /// </summary>
        protected IEnumerator C_ShowElement(FormData formData, ElementData elementData)
        {
            var showImmediate = EnumUtils.IsFlag(formData.options, GUIFormShowOptions.ShowImmediate);
            var info = formData.item;
            var args = formData.args;
            var form = elementData.component;

            InvokeBeforeShow(info);

            while (lockOnHiding && HasHidingForms())
            {
                // Waits one frame before checking again.
                yield return 0;
            }

            if (form == null)
            {
                var prefabLoadRequest = DBUtils.LoadRequest<GameObject>(info, DBUtils.PrefabKey, loadPrefabImmediate);
                prefabLoadRequest.Start();

                while (!prefabLoadRequest.done)
                {
                    yield return 0;
                }

                var prefab = prefabLoadRequest.result;

                // After logging, the coroutine ends here, so SetShowed and afterShow are not
                // reached and the record stays Showing.
                if (prefab == null)
                {
                    Debug.LogErrorFormat("No prefab for form {0}", info);
                    yield break;
                }

                form = CreateInstance(info, prefab);
                elementData.component = form;
            }

            // A reused instance that is already shown goes straight to SetShowed.
            if (!form.showed)
            {
                // Saved view data is loaded before the parameters are set and the views are shown.
                if (formData.saveData != null)
                {
                    form.LoadViewsData(formData.saveData);
                }

                form.SetViewsParams(args);
                form.ShowViews();
                form.Show(showImmediate);

                while (form.showing)
                {
                    yield return null;
                }
            }

            elementData.SetShowed();
            
            InvokeAfterShow(info);
        }

        /// <summary>
        /// Fires beforeHide, saves view data into formData.saveData, plays the hide and waits for
        /// it. It then destroys the instance, removes the record, resets it and fires afterHide.
        /// </summary>
        protected IEnumerator C_HideElement(FormData formData, ElementData elementData)
        {
            var hideImmediate = EnumUtils.IsFlag(formData.options, GUIFormShowOptions.HideImmediate);
            var info = formData.item;
            var form = elementData.component;

            InvokeBeforeHide(info);

            if (form != null)
            {

                if (!form.hided)
                {
                    if (formData.saveData != null)
                    {
                        form.SaveViewsData(formData.saveData);
                    }

                    form.HideViews();
                    form.Hide(hideImmediate);

                    while (form.hiding)
                    {
                        yield return null;
                    }
                }
            }

            DestroyInstance(form);
            // With the record gone, GetState reports None for this form from here on.
            _formElements.Remove(info);

            elementData.SetHided();

            InvokeAfterHide(info);
        }

        /// <summary>
        /// Bookkeeping for one form, shared by OpenForm, CloseForm and the coroutines they start;
        /// coroutine is the handle used to stop an unfinished transition.
        /// </summary>
        protected class ElementData
        {
            public IGUIFormInfo item;
            public GUIForm component;
            public GUILayerFormState state;
            public Coroutine coroutine;

            public bool isShowing
            {
                get
                {
                    return state == GUILayerFormState.Showing;
                }
            }

            public bool isHiding
            {
                get
                {
                    return state == GUILayerFormState.Hiding;
                }
            }

            /// <summary>
            /// Clears the instance and coroutine references once the form is gone.
            /// </summary>
            public void SetHided()
            {
                component = null;
                state = GUILayerFormState.None;
                coroutine = null;
            }

            public void SetShowed()
            {
                state = GUILayerFormState.Ready;
                coroutine = null;
            }
        }

        #region Callbacks
        protected void InvokeBeforeShow(IGUIFormInfo item)
        {
            CommonUtils.SafeInvoke(beforeShow, item);
        }

        protected void InvokeAfterShow(IGUIFormInfo item)
        {
            CommonUtils.SafeInvoke(afterShow, item);
        }

        protected void InvokeBeforeHide(IGUIFormInfo item)
        {
            CommonUtils.SafeInvoke(beforeHide, item);
        }

        protected void InvokeAfterHide(IGUIFormInfo item)
        {
            CommonUtils.SafeInvoke(afterHide, item);
        }
        #endregion

        #region States & Stats
        public override GUIForm GetFormInstance(IGUIFormInfo item)
        {
            var elementData = GetElementData(item, false);
            if (elementData == null)
            {
                return null;
            }

            return elementData.component;
        }

        /// <summary>
        /// A form without a record reports None, which also covers forms that have finished hiding.
        /// </summary>
        public override GUILayerFormState GetState(IGUIFormInfo item)
        {
            var elementData = GetElementData(item, false);
            if (elementData == null)
            {
                return GUILayerFormState.None;
            }

            return elementData.state;
        }

        public override bool IsShowing(IGUIFormInfo item)
        {
            return GetState(item) == GUILayerFormState.Showing;
        }

        public bool IsShowed(IGUIFormInfo item)
        {
            return GetState(item) == GUILayerFormState.Ready;
        }

        public bool IsHiding(IGUIFormInfo item)
        {
            return GetState(item) == GUILayerFormState.Hiding;
        }

        public bool IsHided(IGUIFormInfo item)
        {
            return GetState(item) == GUILayerFormState.None;
        }

        /// <summary>
        /// Scans every record; C_ShowElement polls this each frame while lockOnHiding is set.
        /// </summary>
        public override bool HasHidingForms()
        {
            return LinqReplacement.Any(_formElements, (KeyValuePair<IGUIFormInfo, ElementData> p) => p.Value.isHiding);
        }

        public override bool HasShowingForms()
        {
            return LinqReplacement.Any(_formElements, (KeyValuePair<IGUIFormInfo, ElementData> p) => p.Value.isShowing);
        }

        /// <summary>
        /// Counts forms opened and not yet closed, including those still animating.
        /// </summary>
        public int GetActiveFormCount()
        {
            return _activeForms.Count;
        }
        #endregion

        /// <summary>
        /// Stops every transition, then hides and destroys each instance immediately. It clears the
        /// records and the active set without firing any show or hide event, and OnClear then lets
        /// subclasses reset their own data.
        /// </summary>
        public override void Clear()
        {
            foreach (var elementData in _formElements.Values)
            {
                ClearForm(elementData);
                elementData.SetHided();
            }
            
            _formElements.Clear();
            
            _activeForms.Clear();

            OnClear();

            OnFormListChanged();
        }

        private void ClearForm(ElementData elementData)
        {
            if (elementData.coroutine != null)
            {
                StopCoroutine(elementData.coroutine);
            }

            var form = elementData.component;
            if (form == null)
            {
                return;
            }

            // An instance that is not hidden is hidden with the immediate flag, so no animation
            // has to run before it is destroyed.
            if (!form.hided)
            {
                elementData.state = GUILayerFormState.Hiding;
                form.HideViews();
                form.Hide(true);
            }

            DestroyInstance(form);
        }

        protected virtual void OnClear()
        {
        }
    }
}
