using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// The battle animations a debug tool can play in place of an action's, on the fighters' controller.
    /// </summary>
    public class ActionAnimationsReplacementInfo : DBItem
    {
        public static ActionAnimationsReplacementInfo instance { get { return DB.GetItem<ActionAnimationsReplacementInfo>(); } }

        public RuntimeAnimatorController battleDefaultController;

        public List<BattleAnimationInfo> battleAnimation;
    }
}
