/*
 * Feeds a versus screen row that compares one resistance stat between player and opponent, read
 * from the ResistStatVersusWrapper bound to the view on every access. Values and percents pass
 * through from the wrapper, and damageType comes from the wrapper's stat info. The color getters
 * mirror each other: the higher side gets the winner color, the lower gets the loser color, and a
 * tie gives both the draw color.
 */
using UnityEngine;

namespace Vellatix.Duels {
    public class ResistanceAffixGUIPairItemView : GUIItemView {
        [SerializeField]
        private Color _winnerColor;
        [SerializeField]
        private Color _loserColor;
        [SerializeField]
        private Color _drawColor;
        
        private VersusGUIView.ResistStatVersusWrapper wrapper {
            get {
                return GetItem<VersusGUIView.ResistStatVersusWrapper>();
            }
        }
        
        public float playerValue {
            get { return wrapper.playerValue; }
        }

        public float playerValuePercent {
            get { return wrapper.progressPlayer; }
        }
        
        public float opponentValue {
            get { return wrapper.opponentValue; }
        }

        public float opponentValuePercent {
            get { return wrapper.progressOpponent; }
        }
        
        public ResistanceAffixInfo info {
            get { return wrapper.statInfo; }
        }

        public DamageTypeInfo damageType {
            get { return wrapper.statInfo.damageTypeInfo; }
        }

        public virtual Color playerGraphicsColor {
            get {
                if (playerValue > opponentValue) return _winnerColor;
                if (playerValue < opponentValue) return _loserColor;
                return _drawColor;
            }
        }

        /// <summary>
        /// Example: player 5 against opponent 9 gives the winner color here and the loser color for
        /// the player.
        /// </summary>
        public virtual Color opponentGraphicsColor {
            get {
                if (playerValue > opponentValue) return _loserColor;
                if (playerValue < opponentValue) return _winnerColor;
                return _drawColor;
            }
        }
    }
}
