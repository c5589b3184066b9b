using System;
using System.Collections.Generic;

namespace Vellatix
{
	public static class DataBindingUtils
	{
		/// <summary>
		/// Notifies the bound receivers, only while the source reports its data as readable.
		/// </summary>
		public static void UpdateReceivers(this IDataSource source)
		{
			if (source.sourceEnabled)
			{
				source.receivers.Invoke();
			}
		}

		/// <summary>
		/// Registers the receiver in every distinct data source among targets; other objects are
		/// read through but not watched.
		/// </summary>
		internal static IDataSource[] Connect(IEnumerable<object> targets, Action receiver)
		{
			var sources = targets.OfType<IDataSource>().Distinct().ToArray();
			foreach (var source in sources)
			{
				source.receivers.Add(receiver);
			}
			return sources;
		}

		internal static void Disconnect(ref IDataSource[] sources, Action receiver)
		{
			if (sources == null)
			{
				return;
			}
			foreach (var source in sources)
			{
				source.receivers.Remove(receiver);
			}
			sources = null;
		}

		/// <summary>
		/// False while not connected; true when every source is enabled.
		/// </summary>
		internal static bool IsEnabled(IDataSource[] sources)
		{
			return sources != null && sources.All(s => s.sourceEnabled);
		}
	}
}
