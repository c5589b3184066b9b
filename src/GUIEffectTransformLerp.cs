/*
 * Blends this object's world position, rotation and local scale between two reference transforms.
 * The references are read on every progress update, so moving them moves the result. Initialize
 * fails unless both references are assigned.
 */
using UnityEngine;

namespace Vellatix
{
	[ExecuteInEditMode]
	public class GUIEffectTransformLerp : GUIEffect
	{
		protected override bool Initialize()
		{
			this._transform = base.transform;
			return this.from != null && this.to != null;
		}

		protected override void SetProgress(float percent)
		{
			this._transform.position = Vector3.Lerp(this.from.position, this.to.position, percent);
			this._transform.rotation = Quaternion.Lerp(this.from.rotation, this.to.rotation, percent);
			this._transform.localScale = Vector3.Lerp(this.from.localScale, this.to.localScale, percent);
		}

		public Transform from;

		public Transform to;

		private Transform _transform;
	}
}
