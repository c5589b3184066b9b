/*
 * Adds nothing to GUIForm; GUIContextInfo names it as its prefab type.
 */
namespace Vellatix
{
	using UnityEngine;

	public class GUIContext : GUIForm
	{
	}
}
