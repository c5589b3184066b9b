using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// A crate's chest in the scene: plays its appearing and opening and tells when each has played.
    /// </summary>
    public class ChestAnimator : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// Puts the chest at the origin of the parent it was just given.
        /// </summary>
        public void Setup()
        {
            transform.ResetPRS();
        }

        public void Create(Action onCreated)
        {
            StartCoroutine(C_Play("Create", onCreated));
        }

        public void Open(Action onOpened)
        {
            StartCoroutine(C_Play("Open", onOpened));
        }

        private IEnumerator C_Play(string state, Action onPlayed)
        {
            _animator.SetTrigger(state);
            while (_animator.GetCurrentAnimatorStateInfo(0).IsName(state))
            {
                yield return null;
            }
            onPlayed.SafeInvoke();
        }
    }
}
