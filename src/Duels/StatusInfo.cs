/*
 * Database asset describing one status effect: the mechanic it uses, a quality, a multiplier and a
 * duration, all marked as required meta fields.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    [CreateAssetMenu(menuName = "Duels infos/Statuses/Status", fileName = "StatusInfo.asset")]
    public class StatusInfo : DBItem
    {
        [DBItemMetaField, NotNullField]
        public StatusMechanicInfo mechanic;

        [DBItemMetaField, NotNullField]
        public QualityInfo quality;

        [DBItemMetaField, NotNullField]
        public float multiplier;

        [DBItemMetaField, NotNullField]
        public int duration;
    }
}
