/*
 * Serializable pair of an integer amount and a float multiplier, both database meta fields.
 */
using System;

namespace Vellatix.Duels
{
    [Serializable]
    public class ActionLevelInfo
    {
        [DBItemMetaField]
        public int amount;

        [DBItemMetaField]
        public float multiplier;
    }
}
