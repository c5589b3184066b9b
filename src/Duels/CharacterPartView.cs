/*
 * Scene object standing for one CharacterPart. Create makes an empty GameObject named after the
 * part's info, adds this component, stores the part and resets the transform under parent.
 */
using UnityEngine;


namespace Vellatix.Duels
{
	public class CharacterPartView : MonoBehaviour
	{
		private CharacterPart _part;

		public CharacterPart part
		{
			get { return this._part; }
		}


		public SkinnedMeshRenderer skinnedMeshRenderer;

		public static CharacterPartView Create(Transform parent, CharacterPart part)
		{
			var go = new GameObject(part.info.name);
			var view = go.AddComponent<CharacterPartView>();
			view._part = part;
			view.transform.ResetPRS(parent);
			return view;
		}
	}
}
