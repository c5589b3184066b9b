/*
 * Feeds the values of a set of serialized property delegates into the nested-form view on the same
 * object as its context parameters. Init binds the view and the delegates, GetDataSources exposes
 * each delegate's target, and OnUpdateReceiver gathers every current value into one array for
 * SetContextParams.
 */
namespace Vellatix.Binding
{
    using UnityEngine;

    /// <summary>
    /// Receiver reference form with params.
    /// </summary>
    [RequireComponent(typeof(GUIViewFormReference))]
    public class DataReceiverFormReferenceParams : DataReceiver
    {
        /// <summary>
        /// Properties.
        /// </summary>
        [SerializeField]
        private PropertyDelegate[] _params;

        private GUIViewFormReference _view;

        protected override bool Init()
        {
            this._view = GetComponent<GUIViewFormReference>();

            // Init fails if the view is missing or any delegate fails to initialize, and All stops
            // at the first failure, so later delegates are left uninitialized.
            return this._view != null && this._params.All(p => p.Initialize<object>());
        }

        protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
        {
            return this._params.Select(p => p.GetTarget());
        }

        protected override void OnUpdateReceiver()
        {
            this._view.SetContextParams(this._params.SelectArray(p => p.GetValue<object>()));
        }
    }
}
