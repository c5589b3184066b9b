/*
 * Builds a single test crate from the CrateInfo assigned in the inspector, both at start and on
 * request, and opens it on request.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class TestCrateView : Singleton<TestCrateView>
    {
        [SerializeField] CrateInfo _crateInfo;

        public ChestAnimator crate { get; private set; }

        private void Start()
        {
            CreateCrate();
        }

        protected override TestCrateView GetThis()
        {
            return this;
        }

        public void CreateCrate()
        {
            if (crate != null)
            {
                // Destroy is deferred to the end of the frame, so the old crate briefly coexists
                // with the new one.
                Destroy(crate.gameObject);
            }

            crate = ObjectUtils.Clone(DBUtils.LoadPrefab<ChestAnimator>(_crateInfo));
            crate.transform.parent = transform;
            crate.Setup();
            GameLayers.SetLayer(crate.gameObject, GameLayers.SceneCharacter);
            // Create and Open get empty callbacks, so nothing runs after the animations here.
            crate.Create(() =>
            {
            });
        }

        public void OpenCrate()
        {
            crate.Open(() =>
            {
            });
        }
    }
}
