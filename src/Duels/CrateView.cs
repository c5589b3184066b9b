/*
 * Keeps one crate model in the scene for the profile's pending crate. CreateAndShowCrate restarts
 * a coroutine that waits until a profile with an unclaimed crate or reward exists. It then builds
 * a ChestAnimator for that crate, preferring the crate over the reward. The built model and its
 * info are remembered, so repeat calls for the same info are skipped unless forced. CrateChanged
 * fires after a new model is set up, and Open forwards to the current model's open animation.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Duels {
    public class CrateView : Singleton<CrateView>
    {
        private Vector3 _defaultAngles;

        public event Action CrateChanged;

        public void CreateAndShowCrate()
        {
            CreateAndShowCrate(false);
        }

        public void CreateAndShowCrate(bool force)
        {
            // Stopping the coroutine by name first means only the latest request keeps waiting.
            StopCoroutine(nameof(C_CreateAndShowCrate));
            StartCoroutine(nameof(C_CreateAndShowCrate), force);
        }

        private IEnumerator C_CreateAndShowCrate(bool force)
        {
            _defaultAngles = transform.rotation.eulerAngles;

            // Polls once per frame for as long as there is no profile or the profile has no
            // pending crate or reward.
            while (App.instance.profile == null ||
                   (
                       App.instance.profile.unclaimedReward == null &&
                       App.instance.profile.unclaimedCrate == null))
            {
                yield return null;
            }

            ShowCrate(force);
        }

        private void ShowCrate(bool force)
        {
            if (App.instance.profile.unclaimedCrate != null)
            {
                CreateView(App.instance.profile.unclaimedCrate.info, force);
            }
            else
            {
                CreateView(App.instance.profile.unclaimedReward.info, force);
            }
        }

        private void CreateView(CrateInfo info, bool force)
        {
            // The same info without force keeps the existing model.
            if (_currentInfo == info && !force)
            {
                return;
            }

            if (_crateView != null)
            {
                GameObject.DestroyImmediate(_crateView.gameObject);
            }

            ChestAnimator prefab = null;

            // The prefab lookup falls back in order: the DB item named by the info's assetKey,
            // then the info itself, then the game's default crate.
            var crateInfo = DB.GetItem<CrateInfo>(info.assetKey);
            if (crateInfo != null)
            {
                prefab = DBUtils.LoadPrefab<ChestAnimator>(crateInfo);
            } else
            {
                prefab = DBUtils.LoadPrefab<ChestAnimator>(info);
            }
            
            if (prefab == null)
            {
                prefab = GameDefaults.instance.defaultCrate;
            }
            _crateView = ObjectUtils.Clone(prefab);
            // The info is recorded before the null check, so after a failed clone, later unforced
            // calls for this info still return early.
            _currentInfo = info;

            if (_crateView == null)
            {
                return;
            }

            _crateView.transform.SetParent(transform);
            _crateView.Setup();
            GameLayers.SetLayer(_crateView.gameObject, GameLayers.SceneCharacter);

            CrateChanged.SafeInvoke();
        }

        protected override CrateView GetThis()
        {
            return this;
        }

        public void Open(Action onOpened)
        {
            // Without a model the callback is never invoked.
            if (_crateView == null)
            {
                return;
            }
            _crateView.Open(onOpened);
        }

        private ChestAnimator _crateView;
        private CrateInfo _currentInfo;
    }
}
