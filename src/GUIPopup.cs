/*
 * Adds nothing to GUIForm; GUIPopupInfo names it as its prefab type.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix {
public class GUIPopup : GUIForm
{
}
}
