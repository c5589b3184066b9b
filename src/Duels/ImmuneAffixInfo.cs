/*
 * Affix asset data that names one damage type, Physical by default.
 */
using UnityEngine;

namespace Vellatix.Duels {
    public class ImmuneAffixInfo : AffixInfo {
        [DBItemMetaField]
        public DamageType damageType = DamageType.Physical;
    }
}
