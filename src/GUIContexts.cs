/*
 * Exposes, through a static instance set in Awake, a GUIBaseLayer taken from the same GameObject,
 * and forwards show and hide requests for form infos to that layer.
 */
namespace Vellatix
{
	using Vellatix;
	using UnityEngine;

	public class GUIContexts : MonoBehaviour
	{
		public static GUIContexts instance { get; set; }

		GUIBaseLayer _layer;

		void Awake()
		{
			// Awake must run before Show or Hide, since both use this layer.
			_layer = GetComponent<GUIBaseLayer>( );
			instance = this;
		}

		public void Show( IGUIFormInfo formInfo )
		{
			_layer.OpenForm( formInfo );
		}

		public void Show( IGUIFormInfo formInfo, ShowOptions showOptions, params object[] args )
		{
			_layer.OpenForm( formInfo );
		}

		public void Hide( IGUIFormInfo formInfo )
		{
			_layer.CloseForm( formInfo );
		}
	}
}
