/*
 * Database item type used as form-layer info; it adds no members.
 */
using UnityEngine;

namespace Vellatix
{
	public class GUILayerInfo : DBItem, IGUIFormLayerInfo
	{
	}
}
