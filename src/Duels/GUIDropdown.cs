/*
 * Binds a dropdown to an enumerable of DropdownItem read through a property delegate, and switches
 * its child buttons between a collapsed view and an expanded view. When data is prepared while
 * expanded, a coroutine waits until there are at least as many children as items, sizes each child
 * to the dropdown's width and _minHeight, and collapses onto the first item. OnSelect collapses
 * onto a chosen DropdownItem, Expand shows every button, and each view change ends with
 * OnDataChanged.
 */
namespace Vellatix.Duels
{
    using System.Collections;
    using Vellatix.Binding;
    using UnityEngine;

    public class GUIDropdown : DataTranslator
    {
        public DropdownItem[] items { get; private set; }

        public bool isCollapsed { get; private set; }

        [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(System.Collections.Generic.IEnumerable<DropdownItem>))]
        private PropertyDelegate _sourceProperty;

        [SerializeField]
        private int _minHeight = 100;

        public override bool sourceEnabled
        {
            get
            {
                // The source counts as enabled only after PrepareData has filled items with at
                // least one entry, so a null or empty list keeps it disabled.
                return base.sourceEnabled && items != null && items.Length > 0;
            }
        }

        protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
        {
            yield return _sourceProperty.GetTarget();
        }

        protected override void PrepareData(ref bool changed)
        {
            // The enumerable is copied to an array so that C_ForceCollapse can read Length and
            // take the first entry later. While isCollapsed is false, every refresh marks the data
            // changed and schedules the resize-and-collapse pass.
            items = PropertyDelegateUtils.Get<System.Collections.Generic.IEnumerable<DropdownItem>>(_sourceProperty).ToArray();
            if (!isCollapsed)
            {
                changed = true;
                // Resize list elements
                StartCoroutine("C_ForceCollapse");
            }
        }

        private IEnumerator C_ForceCollapse()
        {
            // Child objects may appear frames after the data does, so this polls once per frame
            // until there are at least items.Length children; if that many never appear, the
            // coroutine keeps waiting.
            while (transform.childCount < items.Length)
            {
                yield return 0;
            }

            // Example: a RectTransform 240 wide with _minHeight 100 gives every child a sizeDelta
            // of (240, 100); without a RectTransform the width falls back to 100.
            float width = transform as RectTransform != null ? (transform as RectTransform).sizeDelta.x : 100;
            transform.GetChildren().ForEach(c =>
            {
                RectTransform rt = c.transform as RectTransform;
                if (rt != null) rt.sizeDelta = new Vector2(width, _minHeight);
            });

            // With an empty items array FirstOrDefault yields null, and ChangeView then hides
            // every button because the dropdown is collapsed.
            Collapse(items.Select(i => i.item).FirstOrDefault());
        }

        public void OnSelect(object selected)
        {
            // Selections that are not a DropdownItem, including null, are ignored.
            DropdownItem item = selected as DropdownItem;
            if (item == null)
            {
                return;
            }
            Collapse(item.item);
        }
        
        public void Collapse(object item)
        {
            // The flag is set before ChangeView because every visibility branch there reads it.
            isCollapsed = true;
            ChangeView(item);
        }
        
        public void Expand()
        {
            isCollapsed = false;
            ChangeView(null);
        }
        
        public void ChangeView(object item)
        {
            // Inactive buttons are included so they can be shown again. When collapsed onto an
            // item, only buttons whose payload equals it under object.Equals stay active; when
            // collapsed with a null item, all are hidden; when expanded, all are shown, including
            // buttons whose item is not a DropdownItem.
            GetComponentsInChildren<GUIDropdownButton>(true).ForEach(b =>
            {
                DropdownItem ddItem = b.item as DropdownItem;
                if (ddItem != null 
                    && item != null
                    && !object.Equals(ddItem.item, item)
                    && isCollapsed)
                {
                    b.gameObject.SetActive(false);
                    return;
                }
                
                if (ddItem != null 
                    && item != null
                    && object.Equals(ddItem.item, item)
                    && isCollapsed)
                {
                    b.gameObject.SetActive(true);
                    return;
                }
                
                if (isCollapsed)
                {
                    b.gameObject.SetActive(false);
                }
                else
                {
                    b.gameObject.SetActive(true);
                }
            });
            
            OnDataChanged();
        }

        public class DropdownItem
        {
            public object item;
            public string text;
        }
    }
}
