using UnityEngine;
using Vellatix;
using Vellatix.Animation;

namespace Vellatix {
/// <summary>
/// Form type shown by the popup layer.
/// </summary>
public class GUIPopup : GUIForm
{
}
}
