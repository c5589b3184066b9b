/*
 * Moves this object's local position between two serialized points as effect progress changes.
 * Initialize caches the transform that SetProgress writes to. The public properties let other code
 * change either endpoint between progress updates.
 */
using UnityEngine;

namespace Vellatix
{
	[ExecuteInEditMode]
	public class GUIEffectMoving : GUIEffect
	{
		public Vector3 startLocalPosition
		{
			get
			{
				return this._startLocalPosition;
			}
			set
			{
				this._startLocalPosition = value;
			}
		}

		public Vector3 endLocalPosition
		{
			get
			{
				return this._endLocalPosition;
			}
			set
			{
				this._endLocalPosition = value;
			}
		}

		protected override bool Initialize()
		{
			this._transform = base.transform;
			return true;
		}

		protected override void SetProgress(float percent)
		{
			this._transform.localPosition = MathUtils.FreeLerp(this._startLocalPosition, this._endLocalPosition, percent);
		}

		[SerializeField]
		private Vector3 _startLocalPosition;

		[SerializeField]
		private Vector3 _endLocalPosition;

		private Transform _transform;
	}
}
