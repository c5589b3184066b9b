using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// What the device keeps about the player for itself, saved in PlayerPrefs: the parts not yet seen,
    /// the rank place and mastery points last seen, and the JSON other controllers store by key.
    /// </summary>
    public class ProfileLocalData : Singleton<ProfileLocalData>
    {
        private const string PrefsKey = "ProfileLocalData";
        private const string UnseenKey = "unseen";

        public static event Action DataChanged;

        private IDictionary<string, object> _data;

        /// <summary>
        /// Read from PlayerPrefs on first use, so it is there before this module has woken.
        /// </summary>
        private IDictionary<string, object> data
        {
            get { return _data ?? (_data = (IDictionary<string, object>)MiniJSON.jsonDecode(PlayerPrefs.GetString(PrefsKey, "{}"))); }
        }

        protected override ProfileLocalData GetThis()
        {
            return this;
        }

        private void OnEnable()
        {
            Inventory.CompletelyNewItemAdded += AddToNew;
        }

        private void OnDisable()
        {
            Inventory.CompletelyNewItemAdded -= AddToNew;
        }

        /// <summary>
        /// The rank place last seen; -1 when none or the ranking was inactive.
        /// </summary>
        public int rankSeen
        {
            get { return data.GetInt32("rankSeen", -1); }
            set { Set("rankSeen", value); }
        }

        public int masteriesSeenCount
        {
            get { return data.GetInt32("masteriesSeenCount"); }
            set { Set("masteriesSeenCount", value); }
        }

        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        public IDictionary<string, object> GetJson(string key)
        {
            return data.GetChild<IDictionary<string, object>>(key);
        }

        public void Set(string key, IDictionary<string, object> json)
        {
            Set(key, (object)json);
        }

        private List<string> unseen
        {
            get { return data.GetChildren<string>(UnseenKey).ToList(); }
        }

        public bool HasUnseen()
        {
            return unseen.Count > 0;
        }

        public void ClearUnseen()
        {
            Set(UnseenKey, new List<string>());
        }

        public void RemoveFromNew(CharacterPart part)
        {
            var ids = unseen;
            if (ids.Remove(part.id))
            {
                Set(UnseenKey, ids);
            }
        }

        private void AddToNew(CharacterPart part)
        {
            Set(UnseenKey, unseen.Append(part.id).ToList());
        }

        private void Set(string key, object value)
        {
            data[key] = value;
            PlayerPrefs.SetString(PrefsKey, MiniJSON.jsonEncode(data));
            DataChanged.SafeInvoke();
        }
    }
}
