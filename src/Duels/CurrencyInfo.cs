global using ClientCurrencyInfo = Vellatix.Duels.CurrencyInfo;

using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
	/// <summary>
	/// A currency and the value the server last sent as "&lt;name&gt;@Value". A regenerating one also
	/// gets "@Max", "@Period" (seconds per unit), "@Current" (server time) and "@Expired" (when the
	/// next unit comes), which give timeLeft. ClientCurrencyInfo is another name for this class.
	/// </summary>
	public class CurrencyInfo : DBItem, ITimeProvider
	{
		public static event Action<CurrencyInfo> Updated;

		public event Action<ITimeProvider> updateTime;

		private int _max;
		private int _period;
		private Timer _timer;

		public int value { get; private set; }

		/// <summary>
		/// 0 when the currency does not regenerate or is full.
		/// </summary>
		public int timeLeft { get { return _timer != null ? _timer.secondsLeft : 0; } }

		public void Init(IDictionary<string, object> json)
		{
			Read(json);
		}

		public void UpdateValues(IDictionary<string, object> json)
		{
			Read(json);
			CommonUtils.SafeInvoke(Updated, this);
		}

		/// <summary>
		/// The client's own step ahead of the server: the new value and, below the maximum, the
		/// next unit one period after now.
		/// </summary>
		public void UpdateClientAsync(DateTime now, int newValue)
		{
			value = newValue;
			SetTimer(now, now.AddSeconds(_period));
			CommonUtils.SafeInvoke(Updated, this);
		}

		private void Read(IDictionary<string, object> json)
		{
			value = json.GetInt32(name + "@Value", value);
			if (json.ContainsKey(name + "@Expired"))
			{
				_max = json.GetInt32(name + "@Max");
				_period = json.GetInt32(name + "@Period");
				SetTimer(json.GetUtcDateTime(name + "@Current"), json.GetUtcDateTime(name + "@Expired"));
			}
		}

		private void SetTimer(DateTime current, DateTime expired)
		{
			_timer = value < _max ? new Timer(current, expired) : null;
			CommonUtils.SafeInvoke(updateTime, this);
		}
	}
}
