/*
 * Shows the configured start frame at Start unless it is already stacked, immediately if immediate
 * is set. While enabled, with checking on, each SceneReady finds a GUIStartFrame in the scene, and
 * if that frame is neither shown nor stacked, clears the stack and shows it at once.
 */
using UnityEngine;

namespace Vellatix {
	public class GUIStartFrame : MonoBehaviour
	{
		public GUIFrameInfo frameInfo;
		public bool checking;
		public bool immediate = true;

		void Start( )
		{
			var frames = GUIFrames.instance;
			if ( frameInfo != null && !frames.ContainsInStack( frameInfo ) )
				frames.Show( frameInfo, immediate ? ShowOptions.ForceImmediate : ShowOptions.None );
		}
		
		void OnEnable( )
		{
			Scenes.SceneReady += OnSceneReady;
		}

		void OnDisable( )
		{
			Scenes.SceneReady -= OnSceneReady;
		}

		void OnSceneReady( )
		{
			if ( !checking ) return;
			// Uses whichever GUIStartFrame Unity finds first, which need not be this component.
			var frame = FindObjectOfType<GUIStartFrame>( );
			if ( frame == null ) return;
			var info = frame.frameInfo;
			var frames = GUIFrames.instance;
			if ( frames.IsShowed( info ) || frames.ContainsInStack( info ) ) return;
			Debug.LogError( "Restrore start frame" );
			frames.ClearStack( );
			frames.Show( info, ShowOptions.ForceImmediate );
		}
	}
}
