/*
 * Exposes one crate shop entry to the GUI, reading price, title and rarities from the CrateReceipt
 * item, applying any active special offer, and starting the purchase flow.
 */
using System.Collections.Generic;

namespace Vellatix
{
    public class CrateShopGUIView : GUIItemView
    {
        public CrateReceipt receipt { get { return this.GetItem<CrateReceipt>(); } }
        public CrateInfo info { get { return receipt.info; } }

        public bool hasSpecialOffer { get { return GameOfWhales.Instance.GetSpecialOffer(info.name) != null; } }
        public SpecialOffer specialOffer { get { return GameOfWhales.Instance.GetSpecialOffer(info.name); } }

        /// <summary>
        /// With no offer the factor is 1.0, so the price is unchanged.
        /// </summary>
        public float discount { get { var offer = specialOffer; return offer != null ? offer.priceFactor : 1.0f; } }

        public GUISpriteInfo spriteInfo { get { return DBUtils.Load<GUISpriteInfo>(info, "Sprite"); } }

        public List<RarityInfo> rollingRarities { get { return receipt.rollingRarities; } }

        /// <summary>
        /// Rounds down after the discount, e.g. price 150 with factor 0.75 gives 112.5, shown as
        /// 112.
        /// </summary>
        public float priceKeys { get { return UnityEngine.Mathf.FloorToInt(receipt.price * discount); } }
        /// <summary>
        /// A null or empty title falls back to the info's own title.
        /// </summary>
        public string productTitle { get { return !string.IsNullOrEmpty(receipt.title) ? DBText.Localize(receipt.title) : DBTextUtils.GetTitle(info); } }
        public string description { get { return DBText.Localize(receipt.description); } }
        public int amount { get { return UnityEngine.Mathf.RoundToInt(receipt.amount); } }

        public void Buy()
        {
            // The details screen opens only while the inventory can take more items.
            if (App.instance.profile.inventory.canAddItems)
                GUIGame.instance.ShowCrateDetails(receipt);
            else
            {
                GUIGame.instance.ShowWarning("You reached items limit and cant get more", () => { });
            }
        }

        public void BuyCrate()
        {
            App.instance.BuyCrate(receipt.info.name, specialOffer);
        }
    }
}
