/*
 * Abstract ScriptableObject describing how a part's geometry is shown and attached to a
 * character's bones. Subclasses supply the mesh, the materials, the root bone and Setup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels {
	public abstract class CharacterPartRender : ScriptableObject {
		#region Misc

		[Header("Misc")] public Vector3 renderPositionOffset;

		public Vector3 renderRotationOffset;

		#endregion

		#region Runtime

		[Space(10)]
		[SerializeField]
		private Material _material;

		#endregion

		public abstract Material[] materials { get; }

		public abstract string rootBone { get; }

		public abstract Mesh mesh { get; }

		/// <summary>
		/// Both subclasses fall back to their renderer's material when this is null.
		/// </summary>
		public virtual Material material
		{
			get { return this._material; }
		}

		public abstract Transform Setup(CharacterView root, Dictionary<string, Transform> bones);
	}
}
