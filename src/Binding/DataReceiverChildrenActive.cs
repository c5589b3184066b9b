/*
 * Drives the active state of every direct child from a bound bool source, XOR-ed with the inverse
 * flag. Each receiver update reads the source. Children are switched only when the result differs
 * from the cached value, or when nothing is cached yet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Binding
{
	[AddComponentMenu("Data binding receivers/Children active")]
	public class DataReceiverChildrenActive : DataReceiver
	{
		[SerializeField] private bool _inverse;
		[SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(bool))] private PropertyDelegate _sourceProperty;

		/// <summary>
		/// Null until the first update, so the first update always applies its value to the
		/// children and isActive reads false before it.
		/// </summary>
		private bool? _active;

		public bool isActive
		{
			get { return _active.HasValue && _active.Value; }
		}

		protected override bool Init()
		{
			return _sourceProperty.Initialize<bool>();
		}

		protected override void OnUpdateReceiver()
		{
			var active = _sourceProperty.Get<bool>() ^ _inverse;

			if (!_active.HasValue || _active.Value != active)
			{
				_active = active;
				UpdateChildren();
			}
		}

		/// <summary>
		/// The context menu lets the current cached state be pushed to the children by hand in the
		/// editor.
		/// </summary>
		[ContextMenu("Update children")]
		void UpdateChildren()
		{
			foreach (var child in transform.GetChildren())
			{
				child.gameObject.ChangeActive(isActive);
			}
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _sourceProperty.GetTarget();
		}

	}
}
