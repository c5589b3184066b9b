using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Subscribes plain Action receivers to a public event of the target found by name; the event
	/// may be an Action or an Action&lt;T&gt; whose argument is dropped.
	/// </summary>
	public abstract class EventDelegateBase : MemberDelegateBase
	{
		public interface IEventDelegateConverter
		{
			Delegate Convert(Action receiver);
		}

		public class EventDelegateConverter<T> : IEventDelegateConverter
		{
			public Delegate Convert(Action receiver)
			{
				Action<T> handler = (arg) => receiver();
				return handler;
			}
		}

		[NonSerialized]
		private EventInfo _eventInfo;

		[NonSerialized]
		private object _eventTarget;

		/// <summary>
		/// The handler made for each receiver, so RemoveReceiver takes off the same delegate.
		/// </summary>
		private Dictionary<Action, Delegate> _handlers = new Dictionary<Action, Delegate>();

		public override MemberInfo GetMemberInfo(Type type, string memberName)
		{
			return type.GetEvent(memberName);
		}

		public override IEnumerable<Type> GetGenericRuntimeTypes()
		{
			var handlerType = ((EventInfo)GetMemberInfo()).EventHandlerType;
			if (handlerType.IsGenericType)
			{
				yield return typeof(EventDelegateConverter<>).MakeGenericType(handlerType.GetGenericArguments());
				yield return typeof(Action<>).MakeGenericType(handlerType);
			}
		}

		public bool Initialize()
		{
			return TryGetMemberInfo(out _eventInfo, out _eventTarget, true);
		}

		public void AddReceiver(Action receiver)
		{
			if (_eventInfo == null)
			{
				return;
			}

			// Only Action and Action<T> events are supported; any other handler type throws here.
			var handlerType = _eventInfo.EventHandlerType;
			Delegate handler = receiver;
			if (handlerType != typeof(Action))
			{
				var converterType = typeof(EventDelegateConverter<>).MakeGenericType(handlerType.GetGenericArguments());
				handler = ((IEventDelegateConverter)Activator.CreateInstance(converterType)).Convert(receiver);
			}

			_handlers.Add(receiver, handler);
			_eventInfo.AddEventHandler(_eventTarget, handler);
		}

		public void RemoveReceiver(Action receiver)
		{
			Delegate handler;
			if (_handlers.Remove(receiver, out handler))
			{
				_eventInfo.RemoveEventHandler(_eventTarget, handler);
			}
		}
	}

	/// <summary>
	/// Serializable form that names a scene object plus one of its public events.
	/// </summary>
	[Serializable]
	public class EventDelegate : EventDelegateBase
	{
		[SerializeField]
		private UnityEngine.Object _target;

		[SerializeField]
		private string _eventName;

		public override object GetTarget()
		{
			return _target;
		}

		public override string GetMemberName()
		{
			return _eventName;
		}
	}
}
