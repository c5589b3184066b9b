/*
 * Keeps a scene object dressed as its character. The setter moves the OnChanged subscription from
 * the old character to the new one and rebuilds at once. Each rebuild destroys the part objects
 * made the last time before it places the current ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// Shows a character in the scene: each part's render is set on the view's bones, and set again
    /// whenever the character changes.
    /// </summary>
    public class CharacterView : MonoBehaviour
    {
        private Character _character;
        private readonly List<Transform> _parts = new List<Transform>();

        public Character character
        {
            get { return _character; }
            set
            {
                if (_character != null)
                {
                    _character.OnChanged -= SetParts;
                }
                _character = value;
                if (_character != null)
                {
                    _character.OnChanged += SetParts;
                }
                SetParts();
            }
        }

        /// <summary>
        /// Unsubscribing here stops the character from calling back into a destroyed view.
        /// </summary>
        private void OnDestroy()
        {
            if (_character != null)
            {
                _character.OnChanged -= SetParts;
            }
        }

        private void SetParts()
        {
            _parts.ForEach(p => Destroy(p.gameObject));
            _parts.Clear();
            if (_character == null)
            {
                return;
            }
            // Bones are looked up by name among this object and all its descendants, inactive ones
            // included; when names repeat, the first one found is kept.
            var bones = GetComponentsInChildren<Transform>(true).GroupBy(t => t.name).ToDictionary(g => g.Key, g => g.First());
            // Parts whose info loads no render are skipped, so they get no object.
            foreach (var render in _character.parts.Select(p => p.info.LoadRender()).Where(r => r != null))
            {
                _parts.Add(render.Setup(this, bones));
            }
        }
    }
}
