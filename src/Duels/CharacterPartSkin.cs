/*
 * Render for a skinned part. Setup clones the SkinnedMeshRenderer under the character's root bone
 * and rebinds its bones by name to the character's skeleton. Materials come first from per-slot
 * overrides, then from a single override material, and otherwise from the mesh's own shared
 * materials.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Duels
{
	public class CharacterPartSkin : CharacterPartRender
	{
		[SerializeField]
		private SkinnedMeshRenderer _mesh;

		[SerializeField]
		private bool _setMaterialsByIndex;

		[SerializeField]
		private MaterialByIndex[] _materialsByIndex;

		public override Mesh mesh
		{
			get { return this._mesh.sharedMesh; }
		}

		public override Material material
		{
			get { return base.material != null ? base.material : this._mesh.sharedMaterial; }
		}

		public override Material[] materials
		{
			get
			{
				// Each slot takes the first override with its index, or else the mesh's material.
				// With 3 slots and one override at index 1, the result is shared0, override,
				// shared2. Overrides with indexes past the slot count are ignored.
				if (this._setMaterialsByIndex)
				{
					var materials = new List<Material>();
					for (int i = 0; i < this._mesh.sharedMaterials.Length; i++)
					{
						var materialByIndex = this._materialsByIndex.Where(m => m.index == i).FirstOrDefault();
						if (materialByIndex != null)
						{
							materials.Add(materialByIndex.material);
						}
						else
						{
							materials.Add(this._mesh.sharedMaterials[i]);
						}
					}
					return materials.ToArray();
				}
				if (base.material != null)
				{
					return new[] { base.material };
				}
				return this._mesh.sharedMaterials;
			}
		}

		public override string rootBone
		{
			get { return this._mesh.rootBone.name; }
		}

		public override Transform Setup(CharacterView root, Dictionary<string, Transform> bones)
		{
			var skin = this._mesh.Clone();
			skin.transform.parent = bones[this.rootBone];
			skin.transform.ResetPRS();
			skin.rootBone = bones[this.rootBone];
			// Bones whose names the character lacks are dropped rather than kept as null.
			skin.bones = skin.bones.Select(bone => bones.ContainsKey(bone.name) ? bones[bone.name] : null).Where(bone => bone != null).ToArray();
			skin.gameObject.layer = root.gameObject.layer;
			// Unlike the materials getter, this path never uses the single override material.
			if (this._setMaterialsByIndex)
			{
				var materials = new List<Material>();
				for (int i = 0; i < skin.sharedMaterials.Length; i++)
				{
					var materialByIndex = this._materialsByIndex.Where(m => m.index == i).FirstOrDefault();
					if (materialByIndex != null)
					{
						materials.Add(materialByIndex.material);
					}
					else
					{
						materials.Add(skin.materials[i]);
					}
				}
				skin.materials = materials.ToArray();				
			}
			else
			{
				skin.sharedMaterial = this.material;
			}
			return skin.transform;
		}

		[System.Serializable]
		public class MaterialByIndex
		{
			public int index;

			public Material material;
		}
	}
}
