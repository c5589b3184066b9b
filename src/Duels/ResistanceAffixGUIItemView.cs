/*
 * Supplies a resistance affix's display values to its item view, read from the ResistanceAffix
 * bound to it. It looks up the matching DamageTypeInfo for the short title. It also uses parent
 * views found with GetComponentInParent: a CharacterPartGUIView decides isBetter, and a
 * CharacterPartTypeDetailGUIView supplies the value a pending change would give. Without those
 * parents, isBetter is false and the changed value equals the current one, so no change is shown.
 */
using UnityEngine;

namespace Vellatix.Duels {
    public class ResistanceAffixGUIItemView : GUIItemView {
        private ResistanceAffix affix {
            get { return GetItem<ResistanceAffix>(); }
        }

        public DamageTypeInfo damageType {
            // Falls back to a random DamageTypeInfo when the matching lookup yields null.
            get { return DB.GetItems<DamageTypeInfo>().Where(dti => dti.damageType == affix.info.damageTypeInfo.damageType).First() ?? 
                    DB.GetItems<DamageTypeInfo>().RandomItem(); }
        }

        public int value {
            get { return affix.value; }
        }

        public string title {
            get { return DBTextUtils.GetTitle(affix.info); }
        }

        public string titleShort {
            get { return damageType.title_temp; }
        }

        public Color color {
            get { return affix.info.damageTypeInfo.color; }
        }

        private CharacterPartGUIView partGUIView {
            get { return GetComponentInParent<CharacterPartGUIView>(); }
        }

        public bool isBetter {
            get {
                return partGUIView != null && partGUIView.IsBetter(affix);
            }
        }

        private CharacterPartTypeDetailGUIView typeView {
            get { return GetComponentInParent<CharacterPartTypeDetailGUIView>(); }
        }

        public int changedStatValue {
            get {
                if (typeView != null) {
                    return typeView.GetChangedResistanceValue(affix.info);
                }

                return value;
            }
        }

        /// <summary>
        /// Example: value 10 and changed 14 give a diff of 4, isChangedBetter true and the +
        /// prefix; a changed value of 7 gives -3, isChangedWorse true and no prefix.
        /// </summary>
        public int changedStatValueDiff {
            get { return changedStatValue - value; }
        }

        public string changedValuePrefix {
            get { return isChangedBetter ? "+" : string.Empty; }
        }

        public bool isChangedWorse {
            get { return changedStatValue < value; }
        }

        public bool isChangedBetter {
            get { return changedStatValue > value; }
        }
    }
}
