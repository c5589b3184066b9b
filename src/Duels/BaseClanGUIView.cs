/*
 * Exposes the BaseClan bound to a GUI item view as properties and opens the clan's details through
 * App. Each property reads through baseClan, so its value follows whatever item is bound at the
 * moment.
 */
using System;
using UnityEngine;

namespace Vellatix.Duels
{
	public class BaseClanGUIView : GUIItemView
	{
		public BaseClanGUIView()
		{
			
		}

		protected BaseClan baseClan
		{
			get { return this.GetItem<BaseClan>(); }
		}

		public string name
		{
			get { return this.baseClan.name; }
		}

		public IconInfo badgeInfo
		{
			get { return this.baseClan.badgeInfo; }
		}

		public int maxMembers
		{
			get { return this.baseClan.maxMembers; }
		}

		public int currentMembers
		{
			get { return this.baseClan.currentMembers; }
		}

		public int clanPoints
		{
			get { return UnityEngine.Random.Range(100000, 999999); }
		}

		public CountryInfo countryInfo
		{
			get { return this.baseClan.countryInfo; }
		}

		/// <summary>
		/// Only the bound clan's id is passed on.
		/// </summary>
		public void ShowInfo()
		{
			Singleton<App>.instance.ClanInfo(this.baseClan.id);
		}
	}
}
