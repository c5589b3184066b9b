/*
 * Turns this object between two local Euler angle sets as progress changes, using the transform
 * cached in Initialize.
 */
using UnityEngine;

namespace Vellatix
{
	public class GUIEffectRotating : GUIEffect
	{
		protected override bool Initialize()
		{
			this._transform = base.transform;
			return true;
		}

		protected override void SetProgress(float percent)
		{
			// Angles blend per component: going from 0 to 350 gives 175 at half progress.
			this._transform.localEulerAngles = Vector3.Lerp(this._startLocalAngles, this._endLocalAngles, percent);
		}

		private Transform _transform;

		[SerializeField]
		private Vector3 _startLocalAngles = Vector3.zero;

		[SerializeField]
		private Vector3 _endLocalAngles = Vector3.zero;
	}
}
