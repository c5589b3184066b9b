/*
 * Popup front end that reaches a GUIDefaultLayer on the same GameObject, set up in Awake with the
 * static instance. Show and Hide forward form infos, options and arguments to that layer,
 * converting ShowOptions by a plain enum cast. The bulk operations walk the layer's active forms,
 * either yielding the Ready ones or closing each one immediately.
 */
namespace Vellatix
{
	using System.Collections.Generic;
	using Vellatix;
	using UnityEngine;

	public class GUIPopups : MonoBehaviour
	{
		public static GUIPopups instance { get; set; }

		GUIDefaultLayer _layer;

		void Awake( )
		{
			_layer = GetComponent<GUIDefaultLayer>( );
			instance = this;
		}

		public void Show( IGUIFormInfo formInfo )
		{
			_layer.OpenForm( formInfo );
		}

		public void Show( IGUIFormInfo formInfo, ShowOptions options, params object[] args )
		{
			_layer.OpenForm( formInfo, ( GUIFormShowOptions )options, args );
		}

		public void Hide( IGUIFormInfo formInfo )
		{
			_layer.CloseForm( formInfo );
		}

		public void Hide( IGUIFormInfo formInfo, ShowOptions options )
		{
			_layer.CloseForm( new FormData { item = formInfo, options = ( GUIFormShowOptions )options } );
		}

		public IEnumerable<GUIForm> GetCurrentPopups( )
		{
			// A lazy iterator: the layer is read only when the caller enumerates, and forms that
			// are not Ready are skipped.
			foreach ( var formInfo in _layer.GetActiveForms( ).ToLinkedList( ) )
			{
				var state = _layer.GetState( formInfo );
				if ( state == GUILayerFormState.Ready )
					yield return _layer.GetFormInstance( formInfo );
			}
		}

		public void HideAll( )
		{
			foreach ( var formInfo in _layer.GetActiveForms( ).ToLinkedList( ) )
			{
				var popupInfo = formInfo as GUIPopupInfo;
				// Forms that are not GUIPopupInfo are always closed; only popups flagged
				// forceStayOnScreen stay open.
				if ( popupInfo != null && popupInfo.forceStayOnScreen ) continue;
				_layer.CloseForm( new FormData { item = formInfo, options = GUIFormShowOptions.ForceHideImmediate } );
			}
		}

		public void HideLast( )
		{
			// Closes the last active form immediately, without checking forceStayOnScreen.
			_layer.CloseForm( new FormData { item = _layer.GetActiveForms().Last(), options = GUIFormShowOptions.ForceHideImmediate } );
		}

		public GUILayerFormState GetState( GUIPopupInfo target )
		{
			return _layer.GetState( target );
		}
	}
}
