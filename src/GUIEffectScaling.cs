/*
 * Scales this object between two serialized local scales as progress changes, using the transform
 * cached in Initialize. By default it grows from zero to unit size.
 */
using UnityEngine;

namespace Vellatix
{
	public class GUIEffectScaling : GUIEffect
	{
		protected override bool Initialize()
		{
			this._transform = base.transform;
			return true;
		}

		protected override void SetProgress(float percent)
		{
			this._transform.localScale = MathUtils.FreeLerp(this._startLocalScale, this._endLocalScale, percent);
		}

		private Transform _transform;

		[SerializeField]
		private Vector3 _startLocalScale = Vector3.zero;

		[SerializeField]
		private Vector3 _endLocalScale = Vector3.one;
	}
}
