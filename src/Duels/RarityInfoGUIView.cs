/*
 * Exposes the bound RarityInfo's color, and its title from GetTitle, to the GUI.
 */
using UnityEngine;

namespace Vellatix.Duels
{
	public class RarityInfoGUIView : GUIItemView
	{
		public RarityInfoGUIView()
		{
			
		}

		public RarityInfo info
		{
			get { return this.GetItem<RarityInfo>(); }
		}

		public string title
		{
			get { return this.info.GetTitle(); }
		}

		public Color color
		{
			get { return this.info.color; }
		}
	}
}
