using System.Collections.Generic;

namespace Vellatix
{
    /// <summary>
    /// The shop popup: what the shop controller last got from the server.
    /// </summary>
    public class ShopGUIView : GUIView
    {
        public List<CrateReceipt> crateReceipts { get { return ShopController.instance.crateReceipts; } }

        public List<InAppReceipt> inAppReceipts { get { return ShopController.instance.inAppReceipts; } }

        /// <summary>
        /// Null when the server offers none.
        /// </summary>
        public SpecialCrateReceipt specialCrateReceipt { get { return ShopController.instance.specialCrateReceipt; } }

        private void OnEnable()
        {
            ShopController.OnRefresh += OnDataChanged;
        }

        private void OnDisable()
        {
            ShopController.OnRefresh -= OnDataChanged;
        }
    }
}
