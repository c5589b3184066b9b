/*
 * Opens forms without any states or transitions. Each OpenForm loads the prefab, creates a new
 * instance and shows its views, so one form info can have several live instances. Instances are
 * grouped by form info, and GetActiveForms reports the infos that still have an instance that has
 * not been destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix
{
    public class GUISimpleLayer : GUIBaseLayer
    {
        private Dictionary<IGUIFormInfo, List<GUIForm>> _activeForms = new Dictionary<IGUIFormInfo, List<GUIForm>>();

        public override bool OpenForm(GUIBaseLayer.FormData data)
        {
            var item = data.item;
            var args = data.args;

            var prefab = DBUtils.LoadPrefab(item);
            var form = CreateInstance(item, prefab);
            form.SetViewsParams(args);
            form.ShowViews();

            if (_activeForms != null)
            {
                if (_activeForms.ContainsKey(item))
                {
                    _activeForms[item].Add(form);
                }
                else
                {
                    _activeForms.Add(item, new List<GUIForm> { form });
                }
            }

            return true;
        }

        public override IEnumerable<IGUIFormInfo> GetActiveForms()
        {
            foreach (var kvp in _activeForms)
            {
                // Destroyed Unity objects compare equal to null, so this prunes instances
                // destroyed elsewhere before counting.
                kvp.Value.RemoveAll(v => v == null);
                if (kvp.Value.Any())
                {
                    yield return kvp.Key;
                }
            }
        }

        /// <summary>
        /// Only reports success; instances stay listed until they are destroyed.
        /// </summary>
        public override bool CloseForm(GUIBaseLayer.FormData formData)
        {
            return true;
        }
    }
}
