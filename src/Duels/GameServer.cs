/*
 * Wraps each game server action in one method that builds a JSON body, if any, and posts it to a
 * fixed route through the inherited Post, passing the caller's callback on unchanged. Methods
 * without a body use the GameServerRequest constructor that fills in identity fields itself.
 * Methods with a body use the constructor that stamps the profile id into it, so those need a
 * loaded profile. Only the first component to wake stays registered as the static instance. Every
 * method is virtual, so a subclass can replace any single call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Networking;

using Vellatix.Json;
using Vellatix.Purchasing;

namespace Vellatix.Duels
{
    public class GameServer : GameServerBase
    {
        public static GameServer instance { get; private set; }
    
        /// <summary>
        /// The first GameServer to wake becomes instance; any later one destroys its own
        /// GameObject, so instance keeps pointing at the first.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public virtual void Login(System.Action<GameServerResponse> onResponse)
        {
            // No body is passed, so when no profile is loaded yet the request carries the device
            // identifiers, app bundle, version and platform instead of a profile id.
            Post(new GameServerRequest("/general/login"), onResponse);
        }
        
        public virtual void CompleteTutorial(string name, string partId, System.Action<GameServerResponse> onResponse)
        {
            // The identifier list is sent explicitly here, on top of the profile id that the
            // request constructor adds.
            var json = new Dictionary<string, object>()
            {
                { "name", name },
                { "partId", partId },
                { "ids", new string[]{ App.instance.profileIdentifier } },
            };
            
            Post(new GameServerRequest("/general/tutorial/complete", json), onResponse);
        }

        /// <summary>
        /// No length or character check is done on the name before posting.
        /// </summary>
        public virtual void RenameCharacter(string name, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "name", name },
            };
            
            Post(new GameServerRequest("/profiles/rename", json), onResponse);
        }

        /// <summary>
        /// Sends the social id and display name under "facebookId" and "name".
        /// </summary>
        public virtual void RegisterFacebook(string facebookId, string name, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "facebookId", facebookId },
                { "name", name },
            };
            
            Post(new GameServerRequest("/profiles/registerFacebook", json), onResponse);   
        }

        public virtual void BuyCrate(string receipt, SpecialOffer offer, System.Action<GameServerResponse> onResponse)
        {
            // The crate name goes under the key "info"; a special offer adds its payload, and
            // without one the body holds only info and id.
            var json = new Dictionary<string, object>()
            {
                { "info", receipt }
            };

            if (offer != null)
            {
                json["payload"] = offer.payload;
            }

            Post(new GameServerRequest("/crates/buy", json), onResponse);
        }
        
        /// <summary>
        /// BuyActionCrate, OpenCrate and CancelCrate send no crate id, only the identity fields.
        /// </summary>
        public virtual void BuyActionCrate(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/crates/action/buy"), onResponse);
        }

        public virtual void OpenCrate(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/crates/open"), onResponse);
        }

        public virtual void RandomBattle(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/battle/random"), onResponse);
        }

        /// <summary>
        /// The reroll flag is the only field added to the profile id.
        /// </summary>
        public virtual void Opponent(bool reroll, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "reroll", reroll },
            };
            
            Post(new GameServerRequest("/battle/opponent", json), onResponse);
        }

        /// <summary>
        /// Takes the same group and enemy ids as RankedBattle and posts them under the same keys to
        /// a separate route.
        /// </summary>
        public virtual void RankedOpponent(string groupId, string enemyId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "enemyId", enemyId },
                { "groupId", groupId },
            };

            Post(new GameServerRequest("/battle/ranked/opponent", json), onResponse);
        }

        public virtual void LootBattle(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/battle/loot"), onResponse);
        }

        /// <summary>
        /// amount is sent as given, with no range check on this side.
        /// </summary>
        public virtual void MassBattle(int amount, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "amount", amount },
            };
            
            Post(new GameServerRequest("/battle/mass", json), onResponse);
        }

        public virtual void RankedBattle(string groupId, string enemyId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "enemyId", enemyId },
                { "groupId", groupId },
            };

            Post(new GameServerRequest("/battle/ranked", json), onResponse);
        }

        /// <summary>
        /// lootCrate is posted as a boolean flag under the same key.
        /// </summary>
        public virtual void CompleteRandomBattle(bool lootCrate, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "lootCrate", lootCrate }
            };
            
            Post(new GameServerRequest("/battle/random/complete", json), onResponse);
        }

        public virtual void CompleteRankedBattle(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/battle/ranked/complete"), onResponse);
        }

        /// <summary>
        /// The id is sent under the key "partId".
        /// </summary>
        public virtual void ApplyCrate(string id, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "partId", id },
            };
            
            Post(new GameServerRequest("/crates/apply", json), onResponse);
        }

        public virtual void CancelCrate(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/crates/cancel"), onResponse);
        }

        /// <summary>
        /// Same shape as BuyCrate but keyed "receipt" and posted to the shop route; the payload key
        /// appears only when an offer is given.
        /// </summary>
        public virtual void Buy(string receipt, SpecialOffer offer, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "receipt", receipt }
            };

            if (offer != null)
            {
                json["payload"] = offer.payload;
            }

            Post(new GameServerRequest("/shop/buy", json), onResponse);
        }

        /// <summary>
        /// RankingGroup and RankBase post no fields of their own and differ only in route.
        /// </summary>
        public virtual void RankingGroup(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/ranking/group"), onResponse);
        }

        public virtual void RankBase(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/ranking/info"), onResponse);
        }

        /// <summary>
        /// Takes no clan id, unlike ClanInfo, and sends only the identity fields.
        /// </summary>
        public virtual void Clan(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/clan"), onResponse);
        }

        public virtual void ClanInfo(string clanId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "clanId", clanId },
            };

            Post(new GameServerRequest("/clan/info", json), onResponse);
        }

        /// <summary>
        /// The text is sent under "msg" with no length check here.
        /// </summary>
        public virtual void WriteToClan(string text, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "msg", text },
            };

            Post(new GameServerRequest("/clan/write", json), onResponse);
        }

        /// <summary>
        /// The part id goes to the /clan/brag route under "partId".
        /// </summary>
        public virtual void SendPartToClan(string id, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "partId", id },
            };

            Post(new GameServerRequest("/clan/brag", json), onResponse);
        }

        /// <summary>
        /// Only the names of the badge and country infos are sent, so both must be non-null or this
        /// throws before posting.
        /// </summary>
        public virtual void CreateClan(string name, IconInfo badgeInfo, CountryInfo countryInfo, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "name", name },
                { "badgeInfo", badgeInfo.name },
                { "countryInfo", countryInfo.name },
            };

            Post(new GameServerRequest("/clans/create", json), onResponse);
        }

        public virtual void JoinClan(string clanId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "clanId", clanId },
            };

            Post(new GameServerRequest("/clans/join", json), onResponse);
        }

        public virtual void LeaveClan(string clanId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "clanId", clanId },
            };

            Post(new GameServerRequest("/clan/leave", json), onResponse);
        }

        /// <summary>
        /// The target player's id goes under "playerId"; the caller's own id is added by the
        /// request.
        /// </summary>
        public virtual void PlayerDetails(string playerId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "playerId", playerId },
            };

            Post(new GameServerRequest("/profiles/details", json), onResponse);
        }

        /// <summary>
        /// Posts the part id to the /clan/exchange route.
        /// </summary>
        public virtual void GetFromStorage(string partId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "partId", partId },
            };

            Post(new GameServerRequest("/clan/exchange", json), onResponse);
        }

        public virtual void RearrangeActions(BattleActionOrderItem[] rearrangedActions, System.Action<GameServerResponse> onResponse)
        {
            // Each item writes itself into a fresh dictionary through Encode, and the array keeps
            // the input order, so the actions are posted in their new sequence; a null array
            // throws before anything is posted.
            Dictionary<string, object>[] actionsJsons = rearrangedActions.Select(a => { var dictionary = new Dictionary<string, object>(); a.Encode(dictionary); return dictionary; }).ToArray();

            var json = new Dictionary<string, object>()
            {
                { "actions", actionsJsons },
            };

            Post(new GameServerRequest("/actions/rearrange", json), onResponse);
        }

        /// <summary>
        /// Both ids are action info names, sent as "oldId" and "newId".
        /// </summary>
        public virtual void ReplaceAction(string oldActionInfoName, string newActionInfoName, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "oldId", oldActionInfoName },
                { "newId", newActionInfoName },
            };

            Post(new GameServerRequest("/actions/replace", json), onResponse);
        }
        
        public virtual void LevelUpAction(string info, System.Action<GameServerResponse> onResponse)
        {
            // The action info name goes under the key "info", the same key BuyCrate uses for a
            // crate name.
            var json = new Dictionary<string, object>()
            {
                { "info", info }
            };

            Post(new GameServerRequest("/actions/levelup", json), onResponse);
        }

        public virtual void VerifyMasteriesChange(List<Mastery> masteries, System.Action<GameServerResponse> onResponse)
        {
            // Masteries are encoded the same way as actions in RearrangeActions, one dictionary
            // per entry in list order.
            Dictionary<string, object>[] masteryJsons = masteries.Select(m => { var dictionary = new Dictionary<string, object>(); m.Encode(dictionary); return dictionary; }).ToArray();

            IDictionary<string, object> json = new Dictionary<string, object>()
            {
                { "masteries", masteryJsons },
            };

            Post(new GameServerRequest("/masteries/change", json), onResponse);
        }

        /// <summary>
        /// VerifyEquip and VerifyDisassemble send the same single partId field and differ only in
        /// route.
        /// </summary>
        public virtual void VerifyEquip(string partId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "partId", partId }
            };

            Post(new GameServerRequest("/inventory/equip", json), onResponse);
        }

        public virtual void VerifyDisassemble(string partId, System.Action<GameServerResponse> onResponse)
        {
            var json = new Dictionary<string, object>()
            {
                { "partId", partId }
            };

            Post(new GameServerRequest("/inventory/disassemble", json), onResponse);
        }

        public virtual void VerifyPurchase(string sku, string receipt, string payload, System.Action<GameServerResponse> onResponse)
        {
            // All three keys are always present, even when a value is null.
            var json = new Dictionary<string, object>()
            {
                { "sku", sku },
                { "receipt", receipt },
                { "payload", payload }
            };

            Post(new GameServerRequest("/shop/verify", json), onResponse);
        }

        /// <summary>
        /// Posts no body fields beyond the identity ones the request constructor adds.
        /// </summary>
        public virtual void SyncKeys(System.Action<GameServerResponse> onResponse)
        {
            Post(new GameServerRequest("/profiles/syncKeys"), onResponse);
        }
    }
}
