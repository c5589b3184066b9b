using System;
using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// Base of the field marks checked by the DB validation. The marks carry no behaviour.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class FieldValidationAttribute : PropertyAttribute {}

	public class NotNullFieldAttribute : FieldValidationAttribute {}

	/// <summary>
	/// Spelled as its callers spell it.
	/// </summary>
	public class NotEmptyFiledAttribute : FieldValidationAttribute {}

	/// <summary>
	/// Marks the fields of a DB item that are shared with the server.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DBItemMetaFieldAttribute : Attribute {}

	/// <summary>
	/// Names the type of the item's skin asset.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DBItemSkinAttribute : Attribute {
		public readonly Type type;
		public DBItemSkinAttribute(Type type) { this.type = type; }
	}

	/// <summary>
	/// Shows an enum field as flags.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumFlagAttribute : PropertyAttribute {}
}
