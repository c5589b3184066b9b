/*
 * Database prefix definition holding damage type, multiplier and status info as meta fields, plus
 * a title under a Temp inspector header.
 */
using UnityEngine;

namespace Vellatix.Duels
{ 
    public class PrefixInfo : DBItem
    {
        [DBItemMetaField]
        public DamageType damageType;

        [DBItemMetaField]
        public float multiplier;

        [DBItemMetaField]
        public StatusInfo statusInfo;

        [Header("Temp")]
        public string title_temp;
    }
}
