/*
 * Stack layer for frames, reached through a static instance set in Awake. Show wraps the form
 * info, options and arguments into a FormData request and, if the layer accepts it, returns a
 * coroutine that ends once the form is Ready. The current frame is the first active form, and the
 * stack queries read the inherited stackElements.
 */
namespace Vellatix
{
	using System;
	using Vellatix;
	using UnityEngine;
	using Object = UnityEngine.Object;
	using System.Linq;

	public class GUIFrames : GUIStackLayer
	{
		public static GUIFrames instance { get; set; }
		
		void Awake( )
		{
			instance = this;
		}

		public void Show( IGUIFormInfo formInfo )
		{
			Show( formInfo, ShowOptions.None );
		}

		/// <summary>
		/// Returns null when OpenForm rejects the request, so callers must check the result before
		/// waiting on it.
		/// </summary>
		public Coroutine Show( IGUIFormInfo formInfo, ShowOptions options, params object[] args )
		{
			var request = new FormData( )
			{
				item = formInfo,
				options = ( GUIFormShowOptions )options,
				args = args
			};

			if ( OpenForm( request ) )

				return this.WaitWhile( x => x.GetState( formInfo ) != GUILayerFormState.Ready );

			else return null;
		}

		public void Hide( IGUIFormInfo formInfo )
		{
			CloseForm( formInfo );
		}

		public IGUIFormInfo GetCurrentFrameInfo( )
		{
			// Null when no form is active, and GetCurrentFrame then also returns null.
			return GetActiveForms( ).FirstOrDefault( );
		}

		public GUIForm GetCurrentFrame( )
		{
			var frameInfo = GetCurrentFrameInfo( );
			return frameInfo == null ? null : GetFormInstance( frameInfo );
		}

		public bool InProcess( )
		{
			return false;
		}

		public bool ContainsInStack( IGUIFormInfo frameInfo )
		{
			// Compares each stacked item by reference, including frames below the top one.
			return stackElements.Any( i => i.item == frameInfo );
		}

		public void ClearStack( )
		{
			Clear( );
		}
	}
}
