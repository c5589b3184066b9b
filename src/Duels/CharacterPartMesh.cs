/*
 * Render for a rigid part. Setup clones the configured MeshRenderer, attaches it to one named bone
 * of the character and applies fixed position, rotation and scale offsets. It then adds weapon
 * effects found through the part's catalogue entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Duels
{
	public class CharacterPartMesh : CharacterPartRender
	{
		[SerializeField]
		private MeshRenderer _mesh;

		[SerializeField]
		private string _rootBone;

		[Header("Pivot fixes")]
		public Vector3 positionOffset;
		public Vector3 rotationOffset;
		public Vector3 scaleOffset;


		public override Mesh mesh
		{
			get { return this._mesh.GetComponent<MeshFilter>().sharedMesh; }
		}

		public override Material material
		{
			// The base class's material, when assigned, takes precedence over the renderer's own
			// material.
			get { return base.material != null ? base.material : this._mesh.sharedMaterial; }
		}

		public override Material[] materials
		{
			get { return this._mesh.sharedMaterials; }
		}

		public override string rootBone
		{
			get { return this._rootBone; }
		}

		public override Transform Setup(CharacterView root, Dictionary<string, Transform> bones)
		{
			var mesh = this._mesh.Clone();
			// bones must contain the rootBone name, or the dictionary indexer throws.
			mesh.transform.parent = bones[this.rootBone];
			mesh.transform.ResetPRS();
			mesh.transform.localPosition = this.positionOffset;
			mesh.transform.localRotation = Quaternion.Euler(this.rotationOffset);
			mesh.transform.localScale = this.scaleOffset;
			mesh.gameObject.layer = root.gameObject.layer;
			mesh.sharedMaterial = this.material;

			// The catalogue key is this asset's name up to the first '@': "Axe@Menu" looks up
			// "Axe".
			var info = DB.GetItem<CharacterPartInfo>(name.Split(new [] {'@'})[0]);
			var fxInfo = DBUtils.Load<WeaponFXInfo>(info, "FX");
			if (fxInfo != null)
			{
				fxInfo.Setup(mesh.gameObject);
			}
			return mesh.transform;
		}
	}
}
