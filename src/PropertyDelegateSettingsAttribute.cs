/*
 * Names the source type and property type expected of a property delegate field; either one
 * defaults to object when null or omitted.
 */
using System;

namespace Vellatix
{
	public class PropertyDelegateSettingsAttribute : Attribute
	{
		public readonly Type sourceType;

		public readonly Type propertyType;

		public PropertyDelegateSettingsAttribute(Type sourceType, Type propertyType)
		{
			this.sourceType = sourceType ?? typeof(object);
			this.propertyType = propertyType ?? typeof(object);
		}

		public PropertyDelegateSettingsAttribute(Type propertyType)
			: this(null, propertyType)
		{
		}

		public PropertyDelegateSettingsAttribute()
			: this(null, null)
		{
		}
	}
}
