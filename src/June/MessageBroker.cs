using System;
using System.Collections.Generic;

namespace June
{
	/// <summary>
	/// Publish/subscribe by topic ("//app/coins_hud_refresh"). Subscribers get the topic and the
	/// published attributes (an empty dictionary when none were given), in the order they
	/// subscribed; a subscriber may unsubscribe while a topic is being delivered.
	/// </summary>
	public static class MessageBroker
	{
		private static readonly Dictionary<string, List<Action<string, IDictionary<string, object>>>> _Subscribers =
			new Dictionary<string, List<Action<string, IDictionary<string, object>>>>();

		public static void Subscribe(string topic, Action<string, IDictionary<string, object>> callback)
		{
			List<Action<string, IDictionary<string, object>>> list;
			if (!_Subscribers.TryGetValue(topic, out list))
			{
				list = new List<Action<string, IDictionary<string, object>>>();
				_Subscribers[topic] = list;
			}
			if (!list.Contains(callback))
				list.Add(callback);
		}

		public static void UnSubscribe(string topic, Action<string, IDictionary<string, object>> callback)
		{
			List<Action<string, IDictionary<string, object>>> list;
			if (_Subscribers.TryGetValue(topic, out list))
				list.Remove(callback);
		}

		public static void Publish(string topic)
		{
			Publish(topic, new Dictionary<string, object>());
		}

		public static void Publish(string topic, string key, string value)
		{
			Publish(topic, new Dictionary<string, object> { { key, value } });
		}

		public static void Publish(string topic, IDictionary<string, object> attributes)
		{
			List<Action<string, IDictionary<string, object>>> list;
			if (topic == null || !_Subscribers.TryGetValue(topic, out list))
				return;
			IDictionary<string, object> attrs = attributes ?? new Dictionary<string, object>();
			foreach (Action<string, IDictionary<string, object>> callback in list.ToArray())
				callback(topic, attrs);
		}
	}
}
