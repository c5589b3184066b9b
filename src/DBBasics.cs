/*
 * Declares attributes that mark classes or interfaces with a key and an asset type. baseType names
 * the Unity base type the asset must derive from.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix {
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
	public class DBObjectAttribute : Attribute {
		public readonly string key;
		public readonly Type type;
		public readonly bool allowImplementation;

		public DBObjectAttribute(string key, Type type) : this(key, type, false) {}
		public DBObjectAttribute(string key, Type type, bool allowImplementation) {
			this.key = key;
			this.type = type;
			this.allowImplementation = allowImplementation;
		}

		/// <summary>
		/// baseType defaults to the declared type. Subclasses narrow it to ScriptableObject or
		/// Component no matter which type was passed.
		/// </summary>
		public virtual Type baseType { get { return type;}}
	}

	public class DBScriptableObjectAttribute : DBObjectAttribute {
		public DBScriptableObjectAttribute(string key, Type type) : base(key, type) {}
		public override Type baseType { get { return typeof(ScriptableObject); }}
	}

	public class DBTextureAttribute : DBObjectAttribute {
		public DBTextureAttribute(string key) : base(key, typeof(Texture)) {}
	}

	public class DBMaterialAttribute : DBObjectAttribute {
		public DBMaterialAttribute(string key) : base(key, typeof(Material)) {}
	}

	public class DBComponentAttribute : DBObjectAttribute {
		public DBComponentAttribute(string key, Type type) : base(key, type) {}
		public DBComponentAttribute(string key, Type type, bool allowImplementation) : base(key, type, allowImplementation) {
		}
	}
	
	/// <summary>
	/// Unlike its base, only one prefab attribute may be applied per type. The parameterless forms
	/// default to GameObject and the shared DBUtils.PrefabKey.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
	public class DBPrefabAttribute : DBComponentAttribute {
		public DBPrefabAttribute() : this(typeof(GameObject)) { }
		public DBPrefabAttribute(Type type) : this(type, false) { }
		public DBPrefabAttribute(bool allowImplementation) : this(typeof(GameObject), allowImplementation) { }
		public DBPrefabAttribute(Type type, bool allowImplementation) : base(DBUtils.PrefabKey, type, allowImplementation) { }

		public override Type baseType { get { return typeof(Component);}}
	}

	public class DBTextAssetAttribute : DBObjectAttribute {
		/// <summary>
		/// With no argument the key is "Text".
		/// </summary>
		public DBTextAssetAttribute() : base("Text", typeof(TextAsset)) {}
		public DBTextAssetAttribute(string key) : base(key, typeof(TextAsset)) {}
	}

	/// <summary>
	/// Stands apart from the DBObjectAttribute hierarchy and carries only a key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
	public class DBTextAttribute : Attribute {
		public readonly string key;
		public DBTextAttribute(string key) { this.key = key; }
	}

}
