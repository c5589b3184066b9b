/*
 * Lets the player pick a name, badge and country for a new clan and submit it. Badges and
 * countries are loaded from the DB each time the view shows. The four step methods move an index
 * through these lists with wrap-around and then call Refresh, and Create sends the current choices
 * to App.
 */
using System.Collections.Generic;
using System.Linq;
using Vellatix.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
    public class ClanCreationGUIView : GUIView
    {
        List<IconInfo> badges = new List<IconInfo>();
        List<CountryInfo> countries = new List<CountryInfo>();
        int badgeIndex;
        int countryIndex;
        [SerializeField] private InputField clanNameInputField;

        protected override void OnShow()
        {
            badges = DB.GetItems<IconInfo>().ToList();
            countries = DB.GetItems<CountryInfo>().ToList();
        }

        /// <summary>
        /// Both accessors read the list at its current index, so they throw while the list is
        /// empty.
        /// </summary>
        public IconInfo badgeIconInfo => badges[badgeIndex];

        public CountryInfo countryIconInfo => countries[countryIndex];

        /// <summary>
        /// Wraps to the first badge after the last one, e.g. with 5 badges index 4 becomes 0.
        /// </summary>
        public void NextBadge()
        {
            badgeIndex++;
            if (badgeIndex >= badges.Count)
            {
                badgeIndex = 0;
            }
            Refresh();
        }

        public void PrevBadge()
        {
            badgeIndex--;
            // Wraps to the last badge before the first one, e.g. with 5 badges index 0 becomes 4.
            if (badgeIndex < 0)
            {
                badgeIndex = badges.Count - 1;
            }
            Refresh();
        }

        /// <summary>
        /// Country stepping wraps the same way as the badge methods.
        /// </summary>
        public void NextCountry()
        {
            countryIndex++;
            if (countryIndex >= countries.Count)
            {
                countryIndex = 0;
            }
            Refresh();
        }

        public void PrevCountry()
        {
            countryIndex--;
            if (countryIndex < 0)
            {
                countryIndex = countries.Count - 1;
            }
            Refresh();
        }

        public void Create()
        {
            App.instance.CreateClan(clanNameInputField.text, badgeIconInfo, countryIconInfo);
        }
    }
}
