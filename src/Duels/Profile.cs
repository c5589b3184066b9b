/*
 * Keeps a player's profile as a dictionary of server data and decodes parts of it into typed
 * objects: actions, masteries, character, inventory and any pending reward or crate. The
 * constructor merges the data through ApplyChanges before decoding, and those objects are decoded
 * only there; later ApplyChanges calls update the dictionary, and with it the values read on
 * demand such as id, location and loot battles. Results and changes are announced through static
 * events, so subscribers hear them from any Profile instance.
 */
using Vellatix.Json;
using Vellatix.DuelsRequestData;
using Vellatix.DuelsResponseData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Vellatix.Duels
{
    public class Profile
    {
        private IDictionary<string, object> _data;

        public string id { get { return JsonValuesUtils.GetString(_data, "_id", string.Empty); } }

        public Character character { get; private set; }
        public Inventory inventory { get; private set; }
        public List<ProfileAction> actions { get; private set; }
        public List<Mastery> masteries { get; private set; }
        public Clan clan { get; private set; }

        public CrateReward unclaimedReward
        {
            get
            {
                return _unclaimedReward;
            }
            // Setting null fires OnRewardClaim with the replaced reward, even if that was null
            // too; setting a non-null value fires nothing.
            set
            {
                var prevReward = _unclaimedReward;
                _unclaimedReward = value;
                if (value == null)
                {
                    CommonUtils.SafeInvoke(OnRewardClaim, prevReward);
                }
            }
        }

        private CrateReward _unclaimedReward;

        public Crate unclaimedCrate { get { return _unclaimedCrate; } set { _unclaimedCrate = value; } }
        private Crate _unclaimedCrate;

        /// <summary>
        /// Looks up the name stored under "location" in the DB and falls back to the game default
        /// when no item is returned.
        /// </summary>
        public LocationInfo currentLocation
        {
            get
            {
                var info = this.GetDBItem<LocationInfo>("location");
                return info != null ? info : GameDefaults.instance.defaultLocation;
            }
        }

        public int lootBattles { get { return GetInt32("lootBattles"); } }

        /// <summary>
        /// Default base points plus each mastery's points, e.g. a base of 5 with masteries of 2 and
        /// 3 points gives 10.
        /// </summary>
        public int earnedMasteryPoints
        {
            get { return GameDefaults.instance.masteryPoints.value + masteries.Select(m => m.points).Sum(); }
        }

        public static event Action<string, object> OnKeyChanged;
        public static event Action<CrateReward> OnRewardClaim;
        public static event Action OnCrateClaim;
        public static event Action<ProfileAction, ProfileAction> OnActionChanged;
        public static event Action<int> OnRankedKeysClaim;
        public static event Action<int> OnWinstreakKeysClaim;
        public static event Action OnMasteriesVerified;
        public static event Action<int> OnMasteryAcquired;
        public static event Action<DivisionInfo> OnDivisionChanged;
        public static event Action OnProfileCharacterChanged;

        public Profile(IDictionary<string, object> data)
        {
            // Must run first: it creates _data, which every decoding below reads.
            ApplyChanges(data);

            actions = JsonCodingUtils.GetDecodings<ProfileAction>(_data, "actions").ToList();
            masteries = JsonCodingUtils.GetDecodings<Mastery>(_data, "masteries").ToList();
            character = new Character(_data.GetChild<IDictionary<string, object>>("character", null));
            character.OnChanged += Character_OnChanged;
            inventory = JsonCodingUtils.GetDecoding<Inventory>(_data, "inventory", null);
            // A missing _reward or _crate key leaves that member null and raises no event.
            if (_data.ContainsKey("_reward"))
            {
                unclaimedReward = JsonCodingUtils.GetDecoding<CrateReward>(_data, "_reward", null);
            }
            if (_data.ContainsKey("_crate"))
            {
                unclaimedCrate = JsonCodingUtils.GetDecoding<Crate>(_data, "_crate", null);
            }
        }

        void Character_OnChanged()
        {
            CommonUtils.SafeInvoke(OnProfileCharacterChanged);
        }

        public bool initialized { get { return _data != null && _data.Count > 0; } }

        /// <summary>
        /// Adds or overwrites each key and fires OnKeyChanged after it; decoded members such as
        /// actions and character are not rebuilt from the new values.
        /// </summary>
        public void ApplyChanges(IDictionary<string, object> changes)
        {
            if (_data == null)
            {
                _data = new Dictionary<string, object>();
            }

            foreach (var change in changes)
            {
                _data.AddOrSet(change.Key, change.Value);
                CommonUtils.SafeInvoke(OnKeyChanged, change.Key, change.Value);
            }
        }

        /// <summary>
        /// Hands the old action's hand slot to the new one and sets the old index to -1, so it is
        /// out of hand; the server call's response is ignored, and the actions list is left to
        /// ChangeAction.
        /// </summary>
        public void ApplyActionChange(ProfileAction oldAction, ProfileAction newAction)
        {
            newAction.inHandIndex = oldAction.inHandIndex;
            oldAction.inHandIndex = -1;
            GameServer.instance.ReplaceAction(oldAction.info.name, newAction.info.name, response => { });
        }

        /// <summary>
        /// The inventory copy leaves inventory, the character's current part of the same type goes
        /// back into it, and the character takes the new part; false means the id was not in
        /// inventory and nothing changed.
        /// </summary>
        public bool Equip(CharacterPart part)
        {
            if (inventory.parts.Select(p => p.id).Contains(part.id))
            {
                var invPart = inventory.parts.Where(p => object.Equals(p.id, part.id)).FirstOrDefault();
                inventory.RemovePart(invPart);
                var charPart = character.parts.Where(p => p.info.type == part.info.type).FirstOrDefault();
                inventory.AddPart(charPart, false);
                character.ReplacePart(part);
                return true;
            }

            return false;
        }

        /// <summary>
        /// originAction must be in actions: otherwise IndexOf gives -1 and the indexer throws
        /// before the event fires.
        /// </summary>
        public void ChangeAction(ProfileAction originAction, ProfileAction newAction)
        {
            var index = actions.IndexOf(originAction);
            actions[index] = newAction;
            OnActionChanged.SafeInvoke(originAction, newAction);
        }

        public string GetString(string key, string defaultValue = "")
        {
            return JsonValuesUtils.GetString(_data, key, defaultValue);
        }

        public int GetInt32(string key)
        {
            return JsonValuesUtils.GetInt32(_data, key, 0);
        }

        public long GetInt64(string key)
        {
            return JsonValuesUtils.GetInt64(_data, key, 0);
        }

        public T GetDBItem<T>(string key) where T : DBItem
        {
            var name = GetString(key, string.Empty);
            return DB.GetItem<T>(name);
        }

        public void UpdateClan(Clan newClan)
        {
            clan = newClan;
        }

        public void OpenCrate()
        {
            CommonUtils.SafeInvoke(OnCrateClaim);
        }

        /// <summary>
        /// Fires one ranked-keys event per KeyReward with its amount and one division event per
        /// RelegationReward.
        /// </summary>
        public void CheckRankedReward(Reward[] rewards)
        {
            rewards.SelectNotNull(r => r as KeyReward).ForEach(r => OnRankedKeysClaim.SafeInvoke(r.amount));
            rewards.SelectNotNull(r => r as RelegationReward).ForEach(r => OnDivisionChanged.SafeInvoke(r.divisionInfo));
        }

        public void CheckWinStreakKeysReward(IEnumerable<Reward> rewards)
        {
            rewards.SelectNotNull(r => r as KeyReward).ForEach(r => OnWinstreakKeysClaim.SafeInvoke(r.amount));
        }

        /// <summary>
        /// Counts MasteryPointReward entries rather than summing their contents and fires once with
        /// the count, e.g. three such rewards give one event with 3, and none gives no event.
        /// </summary>
        public void CheckMasteryPointsReward(Reward[] rewards)
        {
            int amount = 0;
            rewards.SelectNotNull(r => r as MasteryPointReward).ForEach(r => amount++);
            if (amount > 0)
            {
                CommonUtils.SafeInvoke(OnMasteryAcquired, amount);
            }
        }

        public void MasteriesVerified()
        {
            CommonUtils.SafeInvoke(OnMasteriesVerified);
        }
    }
}
