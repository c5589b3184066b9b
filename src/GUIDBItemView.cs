/*
 * An item view that saves its item under the "dbItem" key and restores it from that key, so
 * OnSaveData and OnLoadData read and write the same entry.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix {
    public class GUIDBItemView : GUIItemView, IGUIViewSavable {
        /// <summary>
        /// A direct cast of the stored item, so a non-null item that is not an IDBItem throws.
        /// </summary>
        public IDBItem dbItem => GetItem<IDBItem>();

        public void OnLoadData(IDictionary<string, object> hash) {
            // The value is assigned through the item property, which runs SetItem: the view
            // updates and itemChanged fires.
            item = hash.GetDBItem<IDBItem>("dbItem");
        }

        public void OnSaveData(IDictionary<string, object> hash) {
            hash.Set("dbItem", dbItem);
        }
    }
}
