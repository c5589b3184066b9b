/*
 * A StatusInfo subtype that adds no fields or behaviour of its own.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class DamageStatusInfo : StatusInfo
    {
        public DamageStatusInfo()
        {
        }
    }
}
