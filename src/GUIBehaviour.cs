/*
 * Abstract base for GUI components; it adds no members to DataSource.
 */
using Vellatix.Binding;
using UnityEngine;

namespace Vellatix {
	public abstract class GUIBehaviour : DataSource {
	}
}
