/*
 * Exposes the current profile's actions to data binding, split into those in hand and those not in
 * hand, grouped by damage type. Every property re-reads the profile's action list and builds a
 * fresh filtered list on each access. Nothing is cached, so results reflect the profile at the
 * moment of reading.
 */
using Vellatix.Binding;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Duels
{
    public class ActionsDataSource : DataSource
    {
        /// <summary>
        /// Every property below goes through this getter, so all of them need App.instance.profile
        /// to be set when they are read.
        /// </summary>
        private List<ProfileAction> parts
        {
            get
            {
                return App.instance.profile.actions;
            }
        }

        /// <summary>
        /// The other lists exclude in-hand actions, and each action has one damage type, so an
        /// action appears in at most one list.
        /// </summary>
        public List<ProfileAction> inUseParts
        {
            get
            {
                return parts.Where(p => p.isInHand).ToList();
            }
        }

        /// <summary>
        /// Keeps not-in-hand actions whose info has Physical damage; the fire, lighting, poison,
        /// cold and holy lists below apply the same filter with their own type.
        /// </summary>
        public List<ProfileAction> physicalParts
        {
            get
            {
                return parts.Where(p => !p.isInHand && p.info.damageType == DamageType.Physical).ToList();
            }
        }

        /// <summary>
        /// Builds the whole physical list only to count it, so binding several of these flags
        /// repeats the filtering each time.
        /// </summary>
        public bool physicalPartsEmpty
        {
            get
            {
                return physicalParts.Count == 0;
            }
        }

        public List<ProfileAction> fireParts
        {
            get
            {
                return parts.Where(p => !p.isInHand && p.info.damageType == DamageType.Fire).ToList();
            }
        }

        public bool firePartsEmpty
        {
            get
            {
                return fireParts.Count == 0;
            }
        }

        public List<ProfileAction> lightingParts
        {
            get
            {
                return parts.Where(p => !p.isInHand && p.info.damageType == DamageType.Lighting).ToList();
            }
        }

        public bool lightingPartsEmpty
        {
            get
            {
                return lightingParts.Count == 0;
            }
        }

        public List<ProfileAction> poisonParts
        {
            get
            {
                return parts.Where(p => !p.isInHand && p.info.damageType == DamageType.Poison).ToList();
            }
        }

        public bool poisonPartsEmpty
        {
            get
            {
                return poisonParts.Count == 0;
            }
        }

        public List<ProfileAction> coldParts
        {
            get
            {
                return parts.Where(p => !p.isInHand && p.info.damageType == DamageType.Cold).ToList();
            }
        }

        public bool coldPartsEmpty
        {
            get
            {
                return coldParts.Count == 0;
            }
        }

        public List<ProfileAction> holyParts
        {
            get
            {
                return parts.Where(p => !p.isInHand && p.info.damageType == DamageType.Holy).ToList();
            }
        }

        public bool holyPartsEmpty
        {
            get
            {
                return holyParts.Count == 0;
            }
        }
    }
}
