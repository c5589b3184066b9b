/*
 * Keeps the Image's alpha equal to the serialized _alpha in both edit and play mode, leaving red,
 * green and blue unchanged.
 */
namespace Vellatix.Duels
{
    using UnityEngine;
    using UnityEngine.UI;

    [ExecuteInEditMode]
    [RequireComponent(typeof(Image))]
    public class GUIImageColorAlpha : MonoBehaviour
    {
        [SerializeField, Range(0f, 1f)]
        private float _alpha = 0f;

        private Image _image;

        private void Start()
        {
            _image = GetComponent<Image>();

        }

        public float alpha
        {
            get
            {
                return _alpha;
            }
            set
            {
                _alpha = value;
            }
        }

        private void Update()
        {
            // The color is reassigned only when the alpha differs, so an unchanged value causes no
            // write each frame. This relies on Start having cached _image.
            if (_alpha != _image.color.a)
            {
                _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, _alpha);
            }
        }
    }
}
