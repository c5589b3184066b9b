/*
 * Holds game objects in a queue for delayed activation. ScheduleToEnable deactivates an object at
 * once and queues it. The C_Enable coroutine, while it runs, reactivates at most one queued object
 * per frame in FIFO order, so a burst of scheduled objects comes back spread over several frames.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels {
    public class AnimationFixer : Singleton<AnimationFixer> {
        private Queue<GameObject> _objectsToEnable = new Queue<GameObject>();
        
        private void Start() {
        }

        protected override AnimationFixer GetThis() {
            return this;
        }

        private System.Collections.IEnumerator C_Enable() {
            while (true) {
                if (_objectsToEnable.Count > 0) {
                    GameObject objectToEnable = _objectsToEnable.Dequeue();
                    objectToEnable.SetActive(true);
                }

                yield return 0;
            }
        }
        
        public void ScheduleToEnable(GameObject obj) {
            obj.SetActive(false);
            _objectsToEnable.Enqueue(obj);
        }
    }
}
