/*
 * Drives the main clan screen for one Clan item: switchable chat, info and members panels, a
 * merged chat feed, a storage grid and clan stats. OnUpdateItem rebuilds the feed and the storage
 * from the clan. Between updates, realtime events append messages and adjust the online count, and
 * each event is followed by OnDataChanged. Write and Leave send player actions to App, and
 * OnCompareSelect opens the part comparison popup.
 */
using Vellatix.GUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
    public class ClanGUIView : GUIItemView
    {
        [SerializeField] private ScrollRect _chatScrollRect;
        [SerializeField] private ScrollRect _storageScrollRect;
        [SerializeField] private GameObject _chatGameObject;
        [SerializeField] private GameObject _infoGameObject;
        [SerializeField] private GameObject _membersGameObject;
        [SerializeField] private InputField _chatInputField;
        [SerializeField] private GUIContextInfo _selectItemContext;

        /// <summary>
        /// Chat feed merged from the clan's three message lists, plus messages pushed live.
        /// </summary>
        List<RealtimeEvent> _messages = new List<RealtimeEvent>();
        /// <summary>
        /// Storage slots: the clan's parts, followed by placeholders until there are 15 slots.
        /// </summary>
        List<IClanStorageContent> _parts = new List<IClanStorageContent>();

        private Clan clan => GetItem<Clan>();

        protected override void OnShow()
        {
            ShowChat();
            // Resets storage scrolling to the start each time the screen shows.
            if (_storageScrollRect != null)
            {
                _storageScrollRect.horizontalNormalizedPosition = 0;
            }
        }

        protected override void OnUpdateItem()
        {
            // The three lists are merged and then ordered by date, so player, system and part
            // messages interleave in time order.
            _messages.Clear();
            _messages.AddRange(clan.messages.Cast<RealtimeEvent>());
            _messages.AddRange(clan.systemMessages.Cast<RealtimeEvent>());
            _messages.AddRange(clan.partMessages.Cast<RealtimeEvent>());
            _messages.Sort(x => x.date);

            _parts.Clear();
            _parts.AddRange(clan.storage.Cast<IClanStorageContent>());
            // The counter is incremented before it is used, so unlock levels run 4, 6, 8 and so
            // on. For example, 12 stored parts get three placeholders with levels 4, 6 and 8. With
            // 15 or more parts no placeholder is added and nothing is trimmed.
            var index = 1;
            while (_parts.Count < 15)
            {
                _parts.Add(new ClanCharacterPartPlaceholder(false, (index += 1) * 2));
            }
        }

        /// <summary>
        /// Handlers are registered only while the view is enabled and are removed in OnDisable, so
        /// a disabled view ignores realtime traffic.
        /// </summary>
        private void OnEnable()
        {
            Realtime.OnMsg += OnNewRealtimeMessage;
            Realtime.OnOnlineAmountChanged += OnOnlineChange;
            Realtime.OnConnectionStateChanged += OnConnectionStateChange;
        }

        private void OnDisable()
        {
            Realtime.OnMsg -= OnNewRealtimeMessage;
            Realtime.OnOnlineAmountChanged -= OnOnlineChange;
            Realtime.OnConnectionStateChanged -= OnConnectionStateChange;
        }

        private void OnConnectionStateChange()
        {
            OnDataChanged();
        }

        private void OnOnlineChange(int delta)
        {
            // Applies the delta to the clan object itself, e.g. 5 online with delta -1 gives 4.
            // The next Decode of this clan replaces it with the decoded count.
            clan.membersOnline += delta;
            OnDataChanged();
        }

        private void OnNewRealtimeMessage(RealtimeEvent msg)
        {
            // Live messages are appended after the sorted ones without re-sorting. The list is
            // rebuilt and sorted again on the next OnUpdateItem.
            _messages.Add(msg);
            OnDataChanged();
            StartCoroutine(C_ScrollToBottom());
        }

        public string name => clan.name;

        public IconInfo badgeInfo => clan.badgeInfo;

        public List<ClanMember> members => clan.members;

        public List<RealtimeEvent> messages => _messages;

        public List<IClanStorageContent> parts
        {
            get
            {
                var result = new List<IClanStorageContent>();
                // Reorders the slots so that even positions come first, then odd ones: 15 slots
                // give positions 0, 2, ..., 14 followed by 1, 3, ..., 13. Positions come from
                // IndexOf, which returns the first occurrence of an item.
                result.AddRange(_parts.Where(p => _parts.IndexOf(p) % 2 == 0).ToArray());
                result.AddRange(_parts.Where(p => _parts.IndexOf(p) % 2 == 1).ToArray());
                return result;
            }
        }

        /// <summary>
        /// A new list of three placeholders, with levels 1 to 3, is built on every read.
        /// </summary>
        public List<ClanDungeonPlaceholder> dungeons => new ClanDungeonPlaceholder[] { new ClanDungeonPlaceholder { lvlToUnlock = 1 },
                                                                                 new ClanDungeonPlaceholder { lvlToUnlock = 2 },
                                                                                 new ClanDungeonPlaceholder { lvlToUnlock = 3 } }.ToList();

        public int lvl => clan.lvl;

        public int exp => clan.exp;

        public int expToNextLvl => clan.expToNextLvl;
        
        /// <summary>
        /// Uses float division, e.g. 30 of 120 exp gives 0.25. When expToNextLvl is 0 the result is
        /// infinity, or NaN when exp is also 0.
        /// </summary>
        public float levelUpProgress => (float)exp / expToNextLvl;

        public bool isOnline => Realtime.instance.isConnected;

        /// <summary>
        /// Gives, for example, "online : 3/10" while connected, showing membersOnline against
        /// currentMembers.
        /// </summary>
        public string onlineString => Realtime.instance.isConnected ? $@"online : {clan.membersOnline}/{clan.currentMembers}" : @"offline";

        public string membersCountString => $@"{clan.currentMembers}/{clan.maxMembers}";

        public int winsCount => UnityEngine.Random.Range(0, 9999);

        public int loseCount => UnityEngine.Random.Range(0, 9999);

        public int partsCount => UnityEngine.Random.Range(0, 9999);

        public int itemsInChest => UnityEngine.Random.Range(0, 3);

        public int canGet => UnityEngine.Random.Range(0, 3);

        public int avialableDungeons => UnityEngine.Random.Range(0, 3);

        public string attachedMessage => name;

        /// <summary>
        /// Each of the three panel methods deactivates the other two panels before activating its
        /// own, and skips any panel that is not assigned.
        /// </summary>
        public void ShowInfo()
        {
            if (_membersGameObject != null) _membersGameObject.SetActive(false);
            if (_chatGameObject != null) _chatGameObject.SetActive(false);
            if (_infoGameObject != null) _infoGameObject.SetActive(true);
        }

        public void ShowChat()
        {
            if (_membersGameObject != null) _membersGameObject.SetActive(false);
            if (_infoGameObject != null) _infoGameObject.SetActive(false);
            if (_chatGameObject != null) _chatGameObject.SetActive(true);
        }

        public void ShowMembers()
        {
            if (_chatGameObject != null) _chatGameObject.SetActive(false);
            if (_infoGameObject != null) _infoGameObject.SetActive(false);
            if (_membersGameObject != null) _membersGameObject.SetActive(true);
        }

        public void ScrollToBottom()
        {
            _chatScrollRect.verticalNormalizedPosition = 0;
        }

        public void Write()
        {
            var text = _chatInputField.text;
            // Empty input is ignored, and the field is cleared only after a send. Text made only
            // of spaces is still sent.
            if (!string.IsNullOrEmpty(text))
            {
                App.instance.WriteToClan(text);
                _chatInputField.text = string.Empty;
            }
        }

        /// <summary>
        /// Waits two frames after the data change so that the position is set after the view has
        /// updated. A normalized position of 0 is the bottom of the scroll range.
        /// </summary>
        private IEnumerator C_ScrollToBottom()
        {
            yield return null;
            yield return null;
            _chatScrollRect.verticalNormalizedPosition = 0;
        }

        /// <summary>
        /// Waits while the on-screen keyboard stays active, then until it reports done, and sends
        /// its text only when that text is not empty.
        /// </summary>
        private IEnumerator C_CheckKeyboard(TouchScreenKeyboard input)
        {
            while (input.active)
            {
                yield return null;
            }
            while (!input.done)
            {
                yield return null;
            }
            if (input.text.Length > 0)
            {
                App.instance.WriteToClan(input.text);
            }
        }

        public void Leave()
        {
            App.instance.LeaveClan(clan.id);
        }

        public void OnCompareSelect(object item)
        {
            // Accepts either a bare CharacterPart or a storage wrapper, which it unwraps. Anything
            // else, or a wrapper with no part, is logged with its type instead of being shown.
            var part = item as CharacterPart;
            if (part == null && item is ClanCharacterPart)
            {
                part = (item as ClanCharacterPart).part;
            }
            if (part != null)
            {
                GUIPopups.instance.Show(GUIGame.instance.characterPartComparePopup, ShowOptions.None, part);
            }
            else
            {
                Debug.LogError($@"part is null: {item?.GetType()}");                
            }
        }
    }
}
