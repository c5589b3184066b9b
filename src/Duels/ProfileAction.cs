/*
 * Extends an owned battle action with its level, damage multiplier, affected stat and hand slot,
 * filled either from a base action with starting values or from server data through Decode.
 */
using Vellatix.Json;
using Vellatix.DuelsRequestData;
using Vellatix.DuelsResponseData;
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public class ProfileAction : ProfileActionBase
    {
        public ProfileAction()
        {

        }

        /// <summary>
        /// Starts at level 1 with 10 as the next level target, outside the hand, using the info's
        /// multiplier.
        /// </summary>
        public ProfileAction(ProfileActionBase actionBase)
        {
            info = actionBase.info;
            amount = actionBase.amount;
            damageType = info.damageType;
            affectedStat = info.affectedStat;
            lvl = 1;
            nextLvl = 10;
            inHandIndex = -1;

            multiplier = multiplierByLevel;
        }

        public DamageType damageType { get; private set; }
        public float multiplier { get; private set; }
        public CharacterStatInfo affectedStat { get; private set; }
        public int lvl { get; private set; }
        public int nextLvl { get; private set; }

        public bool isInHand { get { return inHandIndex >= 0; } }
        public int inHandIndex { get; set; }

        private float multiplierByLevel { get { return info.multiplier; } }

        /// <summary>
        /// base.Decode must run first so info is set before damageType is read from it; missing
        /// fields decode as level 0, out of hand (-1) and multiplier 0.
        /// </summary>
        public override void Decode(System.Collections.Generic.IDictionary<string, object> data)
        {
            base.Decode(data);
            damageType = info.damageType;
            affectedStat = data.GetDBItem<CharacterStatInfo>("statInfo", null);
            lvl = data.GetInt32("lvl", 0);
            nextLvl = data.GetInt32("nextLvl", 0);
            inHandIndex = data.GetInt32("index", -1);
            multiplier = data.GetSingle("multiplier", 0);
        }
    }
}
