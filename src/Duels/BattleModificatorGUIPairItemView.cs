/*
 * Feeds a versus screen row that compares one battle result modifier between player and opponent,
 * read from the BattleModifierVersusWrapper item bound to the view. The value and percent getters
 * pass the wrapper's fields through and fetch the wrapper again on each access. The two color
 * getters mirror each other: the higher value gets the winner color, the lower gets the loser
 * color, and equal values give both sides the draw color.
 */
using UnityEngine;

namespace Vellatix.Duels {
    public class BattleModificatorGUIPairItemView : GUIItemView {
        [SerializeField]
        private Color _winnerColor;
        [SerializeField]
        private Color _loserColor;
        [SerializeField]
        private Color _drawColor;
        
        private VersusGUIView.BattleModifierVersusWrapper wrapper {
            get {
                return GetItem<VersusGUIView.BattleModifierVersusWrapper>();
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
        
        public BattleResultModificatorInfo info {
            get { return wrapper.statInfo; }
        }
        
        /// <summary>
        /// Example: player 12 against opponent 8 gives the winner color here and the loser color in
        /// opponentGraphicsColor.
        /// </summary>
        public virtual Color playerGraphicsColor {
            get {
                if (playerValue > opponentValue) return _winnerColor;
                if (playerValue < opponentValue) return _loserColor;
                return _drawColor;
            }
        }

        public virtual Color opponentGraphicsColor {
            get {
                if (playerValue > opponentValue) return _loserColor;
                if (playerValue < opponentValue) return _winnerColor;
                return _drawColor;
            }
        }
        
        public string modifierTitle {
            get { return DBTextUtils.GetTitle(info); }
        }
    }
}
