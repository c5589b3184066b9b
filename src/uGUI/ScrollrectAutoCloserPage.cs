using UnityEngine;

namespace Vellatix
{
    /// <summary>
    /// A page of a paged scroll; it knows whether it is the selected one.
    /// </summary>
    public class ScrollrectAutoCloserPage : MonoBehaviour
    {
        public bool selected { get; private set; }

        public void Select()
        {
            selected = true;
        }

        public void Leave()
        {
            selected = false;
        }
    }
}
