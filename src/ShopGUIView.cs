using System.Collections.Generic;

namespace Vellatix
{
    /// <summary>
    /// The shop popup: what the shop controller last got from the server.
    /// </summary>
    public class ShopGUIView : GUIView
    {
        public List<CrateReceipt> crateReceipts { get { return ShopController.instance.crateReceipts; } }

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
