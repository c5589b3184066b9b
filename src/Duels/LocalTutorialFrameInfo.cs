/*
 * DB entry that links a GUI form to the step assets of its tutorial.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class LocalTutorialFrameInfo : DBItem
    {
        public GUIFormInfo formForCheck;
        public LocalTutorialFrameBaseStepInfo[] frameSteps;
    }
}
