/*
 * Singleton that exposes the App's current tutorial and a step counter. The tutorial counts as
 * active whenever App holds one.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class TutorialController : Singleton<TutorialController>
    {
        /// <summary>
        /// Starts at 0 and only grows, through NextStep. This class never resets or saves it.
        /// </summary>
        private int _step;

        protected override TutorialController GetThis()
        {
            return this;
        }

        public bool isTutorialActive
        {
            get
            {
                return App.instance.tutorial != null;
            }
        }

        public Tutorial tutorial
        {
            get
            {
                return App.instance.tutorial;
            }
        }

        public int step
        {
            get
            {
                return _step;
            }
        }

        public void NextStep()
        {
            _step++;
        }
    }
}
