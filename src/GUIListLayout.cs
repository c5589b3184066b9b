namespace Vellatix
{
	using UnityEngine;

	/// <summary>
	/// A list whose rows a layout group places: it keeps the rows in the order of their items.
	/// </summary>
	public class GUIListLayout : GUIList
	{
		protected override void UpdateElementsPosition( Transform[ ] list )
		{
			for ( int i = 0; i < list.Length; i++ )
			{
				list[ i ].SetSiblingIndex( i );
			}
		}
	}
}
