/*
 * Each LateUpdate, passes the main camera's position and angles to this object's transform, which
 * carries the AudioListener. The first time the camera is found, the camera's own listener is
 * destroyed.
 */
using UnityEngine;

namespace Vellatix
{
    [RequireComponent(typeof(AudioListener))]
    public class SingleAudioListner : MonoBehaviour
    {
        Transform _transform;
        Transform _target;

        void Awake()
        {
            _transform = transform;
        }

        void LateUpdate()
        {
            if (_target == null && Camera.main != null)
            {
                _target = Camera.main.transform;
                var listener = _target.GetComponent<AudioListener>();
                // A listener on the camera is kept when this component sits on the camera itself.
                if (_target != _transform)
                    Destroy(listener);
            }

            // With no main camera, the listener goes to the world origin with zero angles.
            _transform.ChangePosition(_target == null ? Vector3.zero : _target.position);
            _transform.ChangeAngles(_target == null ? Vector3.zero : _target.eulerAngles);
        }
    }
}
