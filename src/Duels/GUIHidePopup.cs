/*
 * Hides, through GUIPopups, the popup form info that DBUtils resolves for this component. The
 * attribute requires a GUIPopup on the same object.
 */
namespace Vellatix.Duels
{
    using UnityEngine;

    [RequireComponent(typeof(GUIPopup))]
    public class GUIHidePopup : MonoBehaviour
    {
        public void Hide()
        {
            GUIPopups.instance.Hide(DBUtils.GetDBItem<IGUIFormInfo>(this));
        }
    }
}
