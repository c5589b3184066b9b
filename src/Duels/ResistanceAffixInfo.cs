/*
 * Affix asset data that links to one DamageTypeInfo asset.
 */
using UnityEngine;

namespace Vellatix.Duels {
    public class ResistanceAffixInfo : AffixInfo {
        [DBItemMetaField]
        public DamageTypeInfo damageTypeInfo;
    }
}
