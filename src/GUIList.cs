/*
 * Abstract list view that turns a sequence of data objects into pooled GUIListItem views, keeps
 * one selected item and raises selection, change and reposition events. Each item's runtime type
 * selects a GUIListItemInfo source. Its view comes from a view freed in the same update, from
 * GUIListModule's pool, or from a local pool built at initialization. SetItems, AddItems,
 * RemoveItems and Clear all pass a full item array to UpdateItems, which keeps the views of
 * surviving items, recycles the rest and lays everything out. Subclasses supply the layout and may
 * hook Initialization, OnSelectItemChanged and OnUpdateItems.
 */
namespace Vellatix
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Vellatix;
	using Vellatix.Collections;
	using UnityEngine;
	using Debug = UnityEngine.Debug;
	
	
	public abstract class GUIList : MonoBehaviour, IDataSource, IDebuggable
	{
		public event Action selectionChanged
		{
			add { _selectionChanged += value; }
			remove { _selectionChanged -= value; }
		}

		private event Action _selectionChanged;

		public event Action listChanged
		{
			add { _listChanged += value; }
			remove { _listChanged -= value; }
		}

		private event Action _listChanged;

		public event Action listReposition
		{
			add { _listReposition += value; }
			remove { _listReposition -= value; }
		}

		private event Action _listReposition;

		public DebugSettings debugSettings;
		public GUIListItemInfo[] sourceListItems;
		/// <summary>
		/// When true, removing the selected item from the list clears the selection through the
		/// normal path with events; when false the fields are cleared silently.
		/// </summary>
		public bool canSelectNull;
		/// <summary>
		/// Allows setting the same list item again and reports a selection change even when the
		/// selected item stays the same.
		/// </summary>
		public bool canReselect;

		[SerializeField]
		[MessageDelegateSettings(typeof(object))]
		MessageDelegate[] _selectionChangedMessages;
		
		object _selectedItem;
		GUIListItem _selectedListItem;
		/// <summary>
		/// Makes CheckInit run once, whether Awake or UpdateItems reaches it first.
		/// </summary>
		bool _isInit;

		protected abstract void UpdateElementsPosition( Transform[ ] list );
		
		/// <summary>
		/// One element per item of the latest update, in display order; listItem stays null for
		/// items with no matching source.
		/// </summary>
		protected readonly List<ElementData> elements = new List<ElementData>();
		readonly DataEventReceivers _receivers = new DataEventReceivers();
		/// <summary>
		/// Local pools per source, used when GUIListModule has no pool for that source.
		/// </summary>
		readonly Dictionary<GUIListItemInfo, Vellatix.Pooling.Private.Pool> _pools = new Dictionary<GUIListItemInfo, Vellatix.Pooling.Private.Pool>( );
		/// <summary>
		/// Views hidden during an update; CreateElementData takes from here first, and the
		/// leftovers are recycled before the same update ends.
		/// </summary>
		readonly List<GUIListItem> _freeListItems = new List<GUIListItem>();
		/// <summary>
		/// Caches the source chosen for each runtime type, null results included, so FindSource
		/// runs once per type.
		/// </summary>
		readonly Dictionary<Type, GUIListItemInfo> _typeView = new Dictionary<Type, GUIListItemInfo>( );
		
		public bool sourceEnabled { get { return true; } }
		public DataEventReceivers receivers { get { return _receivers; } }
		DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }

		public GUIListItem selectedListItem
		{
			get { return _selectedListItem; }
			set { SetSelectedListItem( value ); }
		}

		public SelectionCollection<GUIListItem> currentListItems
		{
			get { return elements.ToSelectionCollection( e => e.listItem ); }
		}
		
		public object selectedItem
		{
			get { return _selectedItem; }
			set { SetSelectedItem( value ); }
		}
		
		public SelectionCollection<object> currentElements
		{
			get { return elements.ToSelectionCollection( e => e.item ); }
		}

		void Awake( )
		{
			CheckInit( );
		}

		/// <summary>
		/// Builds one inactive local pool per non-null source before the subclass Initialization
		/// runs; a source listed twice makes Dictionary.Add throw.
		/// </summary>
		void CheckInit( )
		{
			if ( _isInit ) return;
			sourceListItems = sourceListItems.Where( i => i != null ).ToArray();
			if ( sourceListItems.Length == 0 )
				this.LogError( "No view sources for " + name );
			// Clearing first lets a retry after a failed run start from an empty map.
			_pools.Clear( );
			foreach ( var source in sourceListItems )
			{
				var prefab = source.LoadPrefab( );
				var pool = Vellatix.Pooling.Private.Pool.CreateLocalPool( prefab );
				pool.transform.ResetPRS( transform );
				pool.gameObject.ChangeActive( false );
				_pools.Add( source, pool );
			}
			Initialization( );
			_isInit = true;
		}

		protected virtual void Initialization( ) { }
		
		/// <summary>
		/// Updates both selection fields, refreshes the old and new views, lets the subclass react
		/// and only then reports the change. With canReselect off, picking the already selected
		/// view logs and returns without any change.
		/// </summary>
		private void SetSelectedListItem( GUIListItem listItem )
		{
			if ( _selectedListItem == listItem && !canReselect )
			{
				this.Log( "Can't reselect " + _selectedItem );
				return;
			}
			
			var oldSelectedListItem = _selectedListItem;
			var oldSelectedItem = _selectedItem;
			
			_selectedListItem = listItem;
			_selectedItem = listItem == null ? null : listItem.item;

			if ( oldSelectedListItem != null )
				oldSelectedListItem.UpdateSelection( );
			
			if ( listItem != null )
				listItem.UpdateSelection( );
			
			OnSelectItemChanged( );
			
			// Reference comparison of data items; the visuals above were refreshed even when this
			// returns.
			if ( oldSelectedItem == _selectedItem && !canReselect ) return;
			this.Log( "New item selected: " + _selectedItem );
			_selectionChanged.SafeInvoke( );
			_selectionChangedMessages.TryInvoke( _selectedItem );
            this.UpdateReceivers();
		}

		/// <summary>
		/// Null clears the selection; an item not found in elements logs warnings and leaves the
		/// selection as it was.
		/// </summary>
		private void SetSelectedItem( object item )
		{
			if ( item == null ) { SetSelectedListItem( null ); return; }
			var data = GetElementData( item );
			if ( data == null )
			{
				this.LogWarning( "No list item for: " + item );
				this.LogWarning( "In elements: " + elements.PrintAll( e => e.item ) );
				return;
			}
			SetSelectedListItem( data.listItem );
		}

		protected ElementData GetElementData( object item )
		{
			// Matches by reference, whereas UpdateItems matches with object.Equals, so an equal
			// but distinct object is reused there but not found here.
			return elements.FirstOrDefault( e => e.item == item );
		}

		/// <summary>
		/// Runs after the new elements are set: keeps the selection while its item is still in the
		/// list, otherwise clears it.
		/// </summary>
		private void UpdateSelectedElement( UpdateListData data )
		{
			if ( selectedItem == null || data.list.Contains( selectedItem ) ) return;
			if ( canSelectNull )
			{
				SetSelectedItem( null );
				return;
			}
			// No events here; UpdateItems refreshes the old view's selection state afterwards.
			_selectedItem = null;
			_selectedListItem = null;
		}

		protected virtual void OnSelectItemChanged( ) {}
		
		/// <summary>
		/// Gives the element transforms, in list order, to the subclass layout, then notifies each
		/// view and raises listReposition.
		/// </summary>
		public void UpdateElementsPosition( )
		{
			UpdateElementsPosition( elements.SelectNotNull( e => e.transform ).ToArray( ) );

			for ( int i = 0; i < elements.Count; i++ )
			{
				var element = elements[ i ];
				if ( element.listItem != null )
					element.listItem.OnReposition( );
			}
			
			_listReposition.SafeInvoke( );
		}

		public void SetItems( System.Collections.IEnumerable items )
		{
			var data = new UpdateListData( items );
			UpdateItems( data );
		}

		/// <summary>
		/// Rebuilds the full list as the current items followed by the new ones, so existing views
		/// stay and only added items get views.
		/// </summary>
		public void AddItems( System.Collections.IEnumerable items )
		{
			var old = new List<object>();
			old.AddRange( elements.Select( e => e.item ) );
			old.AddRange( items.Cast<object>( ) );
			SetItems( old );
		}
		
		/// <summary>
		/// The removal set is matched with List.Contains, which uses Equals, and the remaining
		/// items are applied through SetItems.
		/// </summary>
		public void RemoveItems( System.Collections.IEnumerable items )
		{
			var old = new List<object>();
			var removeList = new List<object>( items.Cast<object>( ) );
			old.AddRange( elements.Select( e => e.item ) );
			old.RemoveAll( i => removeList.Contains(i) );
			SetItems( old );
		}

		[ContextMenu("Clear")]
		public void Clear( )
		{
			SetItems( new object[0] );
		}
		
		/// <summary>
		/// Reconciles elements with the new array. Views of items that have gone are hidden,
		/// cleared and parked; each remaining item keeps its element, and new items get one.
		/// Leftover parked views are recycled, new views shown, then selection, hooks, layout and
		/// events follow. Example: going from [a, b] to [b, c] parks a's view, keeps b at index 0,
		/// and c at index 1 may reuse a's view if the source matches.
		/// </summary>
		protected void UpdateItems( UpdateListData data )
		{
			CheckInit( );
			// Kept so the selection visuals can be refreshed if this update clears the selection.
			var oldSelection = selectedListItem;
			var items = data.list;
			var newElements = new ElementData[ items.Length ];
			var createdElements = new List<ElementData>();
			
			for ( int i = 0; i < elements.Count; i++ )
			{
				var element = elements[ i ];
				if ( element.listItem != null && !items.Contains( element.item ) )
				{
					element.listItem.Hide( );
					element.listItem.ClearItem( );
					_freeListItems.Add( element.listItem );
				}
			}

			for ( int i = 0; i < items.Length; i++ )
			{
				var item = items[ i ];
				// object.Equals lets an equal new object keep the existing element and view, but
				// the element still holds the old object as item.
				var element = elements.FirstOrDefault( e => object.Equals( e.item, item ) );
				
				if ( element == null )
				{
					element = CreateElementData( item, i );
					createdElements.Add( element );
				}
				
				RefreshElementData( element, i );
				newElements[ i ] = element;
			}

			elements.SetItems( newElements );
			
			if ( debugSettings.log )
				this.Log( "List updated: " + elements.PrintAll( e => e.item ) );
			
			// Parked views that CreateElementData did not pick up go back to their pools here.
			foreach ( var i in _freeListItems.SelectNotNull( ) )
				i.Recycle( );
			_freeListItems.Clear();
			
			for ( int i = 0; i < createdElements.Count; i++ )
			{
				var element = createdElements[ i ];
				if ( element.listItem != null )
					element.listItem.Show( );
			}

			// Must follow the element swap, since it checks the selection against the new list.
			UpdateSelectedElement( data );
			OnUpdateItems( data );
			UpdateElementsPosition( );
			
			// Covers the silent clear in UpdateSelectedElement, which changes the selection
			// without refreshing any view.
			if ( selectedListItem != oldSelection )
			{
				if ( oldSelection != null )
					oldSelection.UpdateSelection( );
				if ( selectedListItem != null )
					selectedListItem.UpdateSelection( );
			}
			
			_listChanged.SafeInvoke( );
			this.UpdateReceivers( );
		}

		protected virtual void OnUpdateItems( UpdateListData data ) {}

		/// <summary>
		/// An item without a source still gets an element, with no view or transform. Otherwise a
		/// view comes first from a parked view of the same source, then from GUIListModule's pool,
		/// then from the local pool.
		/// </summary>
		private ElementData CreateElementData( object item, int index )
		{
			var element = new ElementData( item );
			var source = GetSource( item );
			if ( source == null )
			{
				this.LogWarning( "No source for '" + item + "'", this );
				return element;
			}

			var prefabPool = GUIListModule.GetPool( source );
			var dynamicPool = _pools.GetValue( source );
			
			// Reuses a view hidden earlier in the same UpdateItems, so swapping an item for
			// another of the same source keeps that GameObject.
			var listItem = _freeListItems.FirstOrDefault( i => i.GetDBItem<GUIListItemInfo>( ) == source );
			
			if ( listItem != null ) 	_freeListItems.Remove( listItem );
			else if ( prefabPool != null ) 	listItem = prefabPool.PoolClone<GUIListItem>( );
			else 							listItem = dynamicPool.PoolClone<GUIListItem>( );
			
			listItem.transform.ResetPRS( transform );
			listItem.list = this;
			listItem.index = index;
			listItem.item = item;

			element.listItem = listItem;
			element.transform = listItem.transform;
			
			return element;
		}

		/// <summary>
		/// Only elements with a view get the new index; viewless elements keep their default index.
		/// </summary>
		private void RefreshElementData( ElementData element, int index )
		{
			if ( element.listItem != null )
			{
				element.index = index;
				element.listItem.index = index;	
			}
		}

		private GUIListItemInfo GetSource( object item )
		{
			if ( item == null ) return null;
			var itemType = item.GetType();
			GUIListItemInfo source;
			if ( !_typeView.TryGetValue( itemType, out source ) )
			{
				source = FindSource( itemType );
				_typeView.Add( itemType, source );
			}
			return source;
		}

		/// <summary>
		/// The first source in array order that CanConvert accepts wins, so the inspector order
		/// decides between overlapping types.
		/// </summary>
		private GUIListItemInfo FindSource( Type itemType )
		{
			foreach ( var source in sourceListItems )
			{
				var sourceType = GUIListModule.GetListItemType( source );
				if ( itemType.CanConvert( sourceType ) ) 
					return source;
			}
			return null;
		}

		public void UpdateViews( )
		{
			for ( int i = 0; i < elements.Count; i++ )
			{
				var element = elements[ i ];
				if ( element.listItem != null )
					element.listItem.UpdateItem( );
			}
		}

		/// <summary>
		/// Hides, clears and recycles each live view, as UpdateItems does for removed items.
		/// </summary>
		protected void OnDestroy( )
		{
			foreach ( var element in elements )
			{
				var listItem = element.listItem;
				if ( listItem.IsAlive( ) )
				{
					listItem.Hide( );
					listItem.ClearItem( );
					listItem.Recycle( );
				}
			}
		}
		
		/// <summary>
		/// Copies the sequence into an array once, so the caller's enumerable is read a single time
		/// while UpdateItems scans it repeatedly.
		/// </summary>
		protected class UpdateListData
		{
			public readonly object[] list;
			public UpdateListData( System.Collections.IEnumerable list )
			{
				this.list = list.Cast<object>( ).ToArray( );
			}
		}
		
		protected class ElementData
		{
			public Transform transform;
			public GUIListItem listItem;
			public int index;
			/// <summary>
			/// Fixed for the element's lifetime; the matching in UpdateItems and GetElementData
			/// depends on it.
			/// </summary>
			public readonly object item;

			public ElementData( object item )
			{
				this.item = item;
			}
		}
	}
}
