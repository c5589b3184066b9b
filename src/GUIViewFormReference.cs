/*
 * Embeds another form inside a view. On the first show it clones the form's prefab, places the
 * clone under this transform and matches its layer, and after that shows and hides the clone along
 * with itself. Context parameters are stored in _contextArgs, so values set before the clone
 * exists are applied on show. Values set later are pushed straight into the clone, and its views
 * are refreshed if it is already shown.
 */
namespace Vellatix
{
    using UnityEngine;

    /// <summary>
    /// Компонент ссылки на другое.
    /// </summary>
    public abstract class FormReferenceComponent : MonoBehaviour
    {
        public abstract void OnCreated();
    }

    /// <summary>
    /// Компонент подключения вложенной формы.
    /// </summary>
    [ExecuteInEditMode]
    public class GUIViewFormReference : GUIView
    {
        /// <summary>
        /// Информация о форме.
        /// </summary>
        [NotNullField]
        [DBItemReferenceSettings(typeof(IGUIFormInfo))]
        public DBItemReference formInfo;

        /// <summary>
        /// Получать параметры от формы.
        /// </summary>
        public bool useFormArgs;

        /// <summary>
        /// Растянуть до размера контроллера.
        /// </summary>
        public bool stretch;

        /// <summary>
        /// Отключить автоопределение исходников.
        /// </summary>
        [SerializeField]
        private bool _disableAutoEditorInstance;

        /// <summary>
        /// Created on the first show and kept across hides; later shows reuse it.
        /// </summary>
        private GUIForm _instance;

        private object[] _contextArgs;

        /// <summary>
        /// Контроллер для отрисовки.
        /// </summary>
        public GUIForm instance => this._instance;

        /// <summary>
        /// Parameters from the parent form are ignored unless useFormArgs is set.
        /// </summary>
        public override void OnParams(object[] args)
        {
            if (this.useFormArgs)
            {
                this.SetContextParams(args);
            }
        }

        protected override void OnShow()
        {
            this.CheckRuntimeInstance();
            // Parameters are applied before ShowViews so the views have them when they show; the
            // form itself then shows immediately.
            this._instance.SetViewsParams(this._contextArgs);
            this._instance.ShowViews();
            this._instance.Show(true);
        }

        private void CheckRuntimeInstance()
        {
            if (this._instance != null)
            {
                return;
            }

            var info = this.formInfo.Get<IGUIFormInfo>();
            // The prefab is cloned rather than used directly, so each reference owns its own copy.
            this._instance = DBUtils.LoadPrefab<GUIForm>(info).Clone();
            this.InitInstance(this._instance);
        }

        protected override void OnHide()
        {
            if (this._instance != null)
            {
                this._instance.HideViews();
                // Unlike OnShow, the hide is not immediate, so appearance components can animate
                // out.
                this._instance.Hide(false);
            }
        }

        public void SetContextParams(object[] args)
        {
            this._contextArgs = args;
            if (this._instance != null)
            {
                this._instance.SetViewsParams(this._contextArgs);
                if (this._instance.showed)
                {
                    this._instance.RefreshViews();
                }
            }
        }

        private void InitInstance(GUIForm context)
        {
            context.transform.ResetPRS(this.transform);
            // When the layers differ, the clone's objects are moved to this object's layer.
            if (context.gameObject.layer != this.gameObject.layer)
            {
                context.gameObject.SetChildrenLayer(this.gameObject.layer, false);
            }

            // OnCreated runs only after the transform and layer are set up, and inactive
            // components are included.
            context.GetComponentsInChildren<FormReferenceComponent>(true).ForEach(c => c.OnCreated());
            if (this.stretch)
            {
                StretchRect((RectTransform)context.transform);
            }
        }

        private static void StretchRect(RectTransform rectTransform)
        {
            // The anchors span the whole parent and both offsets are zero, so the rect fills its
            // parent exactly.
            rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);
            rectTransform.offsetMin = Vector3.zero;
            rectTransform.offsetMax = Vector3.zero;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
        }
    }
}
