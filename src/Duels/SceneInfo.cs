using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// A loaded battle scene: the arena brought up for the battle's location.
	/// </summary>
	public class SceneInfo
	{
		public SceneInfo(GameObject root)
		{
			this.root = root;
		}

		public GameObject root { get; private set; }
	}
}
