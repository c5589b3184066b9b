using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// The game's default settings, one DB item read through the static instance.
    /// </summary>
    public class GameDefaults : DBItem
    {
        public static GameDefaults instance { get { return DB.GetItem<GameDefaults>(); } }

        /// <summary>
        /// Shown from the start until the login is done and while the main menu builds its pages.
        /// </summary>
        public GUIPopupInfo defaultLoadingScreen;

        /// <summary>
        /// The keys: their value and the time until the next one comes.
        /// </summary>
        public CurrencyInfo keyCurrencyInfo;

        /// <summary>
        /// The mastery points not yet spent on any mastery.
        /// </summary>
        public CurrencyInfo masteryPoints;

        /// <summary>
        /// The location when the profile names none.
        /// </summary>
        public LocationInfo defaultLocation;

        /// <summary>
        /// Whose menu view shows the player's character.
        /// </summary>
        public CharacterInfo defaultCharacterInfo;

        /// <summary>
        /// The chest shown for a crate that has no prefab of its own.
        /// </summary>
        public ChestAnimator defaultCrate;

        /// <summary>
        /// Parts that replace every decoded part of their type; none when null.
        /// </summary>
        public PartsReplacementInfo partsReplacements;

        /// <summary>
        /// The clips a fighter draws from at random: when it wins, loses, takes a critical hit or a plain hit.
        /// </summary>
        public List<AnimationInfo> victoryAnimations;
        public List<AnimationInfo> defeatAnimations;
        public List<AnimationInfo> critAnimations;
        public List<AnimationInfo> responseAnimations;

        public AnimationInfo GetRandomVictoryAnimation()
        {
            return victoryAnimations.RandomItem();
        }

        public AnimationInfo GetRandomDefeatAnimation()
        {
            return defeatAnimations.RandomItem();
        }

        public AnimationInfo GetRandomCritAnimation()
        {
            return critAnimations.RandomItem();
        }

        public List<AnimationInfo> GetResponseAnimations()
        {
            return responseAnimations;
        }

        public List<AnimationInfo> GetCritAnimations()
        {
            return critAnimations;
        }
    }
}
