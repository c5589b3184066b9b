/*
 * Frame form whose obsolete Back method logs a warning and then calls Close.
 */
using System;
using UnityEngine;
using Vellatix;

namespace Vellatix {
public class GUIFrame : GUIForm
{
	[Obsolete( "Use Close instead of Back" )]
	public void Back( ) {
		Debug.LogWarning( "Use Close instead of Back" );
		Close( );
	}
}
}
