using System.IO;
using UnityEngine;
using Vellatix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Duels.Tests {
	/// <summary>A fresh engine and DB for each test, with the game's own assets.</summary>
	public abstract class Scene {
		protected Scene() {
			EngineHost.Reset();
			DB.Clear();
			Application.platform = RuntimePlatform.Android;
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "DuelsTests-" + Path.GetRandomFileName());
		}
	}
}
