/*
 * Abstract base for a UI layer component that opens and closes forms described by IGUIFormInfo.
 * The convenience overloads pack their arguments into a FormData request and forward it to the
 * abstract OpenForm or CloseForm, which subclasses implement. The virtual query methods default to
 * no forms, None state and false until a subclass overrides them. Subclasses build and release
 * form objects through CreateInstance and DestroyInstance, which go through PoolUtils and raise
 * the static events shared by all layers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
    public abstract class GUIBaseLayer : MonoBehaviour
    {
        /// <summary>
        /// One open or close request; fields an overload does not set stay null or default.
        /// </summary>
        public class FormData
        {
            public IGUIFormInfo item;
            public object[] args;
            public IDictionary<string, object> saveData;
            public GUIFormShowOptions options;

            /// <summary>
            /// Option flags for this request; being a set, enabling the same option twice keeps one
            /// entry and a single SetOption(option, false) removes it.
            /// </summary>
            private readonly HashSet<string> _internalOptions = new HashSet<string>();

            public bool HasOption(string option)
            {
                return _internalOptions.Contains(option);
            }

            public void SetOption(string option, bool enabled)
            {
                if (enabled)
                {
                    _internalOptions.Add(option);
                }
                else
                {
                    _internalOptions.Remove(option);
                }
            }
        }

        /// <summary>
        /// Static, so one subscription hears every layer; the first argument tells which layer
        /// raised the event.
        /// </summary>
        public static event Action<GUIBaseLayer, Transform> formCreated;
        public static event Action<GUIBaseLayer, Transform> formDestroyed;
        public static event Action<GUIBaseLayer> formListChanged;

        [NotNullField]
        [DBItemReferenceSettings(typeof(IGUIFormLayerInfo))]
        public DBItemReference layerReference;

        /// <summary>
        /// Resolved from layerReference on every access, not cached.
        /// </summary>
        public IGUIFormLayerInfo layerInfo
        {
            get { return DBItemReferenceUtils.Get<IGUIFormLayerInfo>(layerReference); }
        }

        /// <summary>
        /// Leaves args and saveData null and options at its default value.
        /// </summary>
        public bool OpenForm(IGUIFormInfo formInfo)
        {
            var formData = new FormData
            {
                item = formInfo
            };

            return OpenForm(formData);
        }

        public bool OpenForm(IGUIFormInfo formInfo, GUIFormShowOptions options, params object[] args)
        {
            var formData = new FormData
            {
                item = formInfo,
                options = options,
                args = args
            };

            return OpenForm(formData);
        }

        /// <summary>
        /// Only item is set, so the subclass must find the form to close by its info alone.
        /// </summary>
        public bool CloseForm(IGUIFormInfo formInfo)
        {
            var formData = new FormData
            {
                item = formInfo
            };

            return CloseForm(formData);
        }

        public abstract bool OpenForm(FormData data);
        public abstract bool CloseForm(FormData formData);

        public virtual void Clear()
        {
        }

        public virtual IEnumerable<IGUIFormInfo> GetActiveForms()
        {
            return new IGUIFormInfo[0];
        }

        public virtual GUILayerFormState GetState(IGUIFormInfo item)
        {
            return GUILayerFormState.None;
        }

        public virtual GUIForm GetFormInstance(IGUIFormInfo item)
        {
            return null;
        }

        public virtual bool HasShowingForms()
        {
            return false;
        }

        public virtual bool HasHidingForms()
        {
            return false;
        }

        public virtual bool IsShowing(IGUIFormInfo formInfo)
        {
            return false;
        }

        /// <summary>
        /// Created lazily on the first pool creation and placed under this layer.
        /// </summary>
        Transform _poolRoot;

        void InitPoolRoot()
        {
            _poolRoot = new GameObject("Pool").transform;
            TransformUtils.ResetPRS(_poolRoot, transform);
        }

        void CreatePool(IGUIFormInfo item, GameObject prefab)
        {
            if (_poolRoot == null)
            {
                InitPoolRoot();
            }

            var pool = PoolUtils.PoolCreate(prefab, 1);
            TransformUtils.ResetPRS(pool.transform, _poolRoot);
        }

        /// <summary>
        /// A pool is made only when item.pool is set and the prefab has none yet; the clone still
        /// comes from PoolUtils.PoolClone either way.
        /// </summary>
        protected GUIForm CreateInstance(IGUIFormInfo item, GameObject prefab)
        {
            if (item.pool && !PoolUtils.HasPool(prefab))
            {
                CreatePool(item, prefab);
            }

            var instance = PoolUtils.PoolClone(prefab, false);

            // worldPositionStays is false, so the clone keeps its local transform values instead
            // of its world ones.
            instance.transform.SetParent(transform, false);

            TransformUtils.ResetPRS(instance.transform);
            GameObjectUtils.ChangeActive(instance, true);

            var form = GameObjectUtils.GetComponent<GUIForm>(instance, true);

            // formInfo and module are assigned before formCreated fires, so listeners see a
            // filled-in form.
            form.formInfo = item;
            form.module = this;

            OnFormCreated(form.transform);

            return form;
        }

        /// <summary>
        /// A null component is ignored; formDestroyed fires before the object is handed to Recycle.
        /// </summary>
        protected void DestroyInstance(Component component)
        {
            if (component != null)
            {
                OnFormDestroyed(component.transform);
                PoolUtils.Recycle(component.gameObject);
            }
        }

        protected void OnFormCreated(Transform formTransform)
        {
            CommonUtils.SafeInvoke(formCreated, this, formTransform);
        }

        protected void OnFormDestroyed(Transform formTransform)
        {
            CommonUtils.SafeInvoke(formDestroyed, this, formTransform);
        }

        /// <summary>
        /// No base method raises this; subclasses call it when their list of forms changes.
        /// </summary>
        protected void OnFormListChanged()
        {
            CommonUtils.SafeInvoke(formListChanged, this);
        }
    }
}
