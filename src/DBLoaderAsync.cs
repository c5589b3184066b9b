/*
 * Loads Unity resources asynchronously through one lazily created loader component that survives
 * scene changes. The static LoadDBItemAssetAsync starts a coroutine on that instance, which waits
 * for Resources.LoadAsync to finish and passes the cast asset to the callback.
 */
namespace Vellatix
{
	using System;
	using System.Collections;
	using UnityEngine;

	public class DBLoaderAsync : MonoBehaviour
	{
		const string GameObjectName = "@ResourceAsyncLoader";

		static DBLoaderAsync _instance;

		public static DBLoaderAsync instance
		{
			get
			{
				CheckInstance( );
				return _instance;
			}
		}

		/// <summary>
		/// Builds the loader GameObject on first access; later calls return early.
		/// </summary>
		static void CheckInstance( )
		{
			if ( _instance != null ) return;
			var loaderObject = new GameObject( GameObjectName );
			_instance = loaderObject.AddComponent<DBLoaderAsync>( );
		}

		void Start( )
		{
			DontDestroyOnLoad( this );
		}

		public static void LoadDBItemAssetAsync<T>( string path, Action<T> onLoaded ) where T : UnityEngine.Object
		{
			instance.StartCoroutine( instance.C_LoadResource( path, onLoaded ) );
		}

		IEnumerator C_LoadResource<T>( string path, Action<T> onLoaded ) where T : UnityEngine.Object
		{
			var loading = Resources.LoadAsync<T>( path );
			yield return loading;
			// If nothing was found at the path, the callback receives null.
			onLoaded.SafeInvoke( ( T )loading.asset );
		}
	}
}
