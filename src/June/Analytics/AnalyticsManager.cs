using System.Collections.Generic;
using System.Text;

namespace June.Analytics
{
	/// <summary>
	/// Turns the analytics topics that the game publishes on the MessageBroker into Google Analytics
	/// events. A topic "//ga/{category}/{action}" becomes an event of that category and action,
	/// labelled with the message's attributes.
	/// </summary>
	public static class AnalyticsManager
	{
		public static class EventSubscribeMessages
		{
			public const string Race_Tap = "//ga/home/race_tap";
			public const string MainStore_Tap = "//ga/home/store_tap";
			public const string Leaderboard_Tap = "//ga/home/leaderboard_tap";
			public const string HomeSettings_Tap = "//ga/home/settings_tap";
			public const string CharacterStore_Tap = "//ga/store/character_store_tap";
			public const string WeaponStore_Tap = "//ga/store/weapon_store_tap";
			public const string SpecialStore_Tap = "//ga/store/special_store_tap";
			public const string Character_Selected = "//ga/store/character_selected";
			public const string Character_Purchased = "//ga/store/character_purchased";
			public const string Video_Started = "//ga/video/started";
			public const string Video_Watched = "//ga/video/watched";
			public const string Facebook_Popup_Shown = "//ga/facebook/popup_shown";
			public const string Facebook_Connect_Tap = "//ga/facebook/connect_tap";
			public const string Facebook_Connected = "//ga/facebook/connected";
			public const string Facebook_Share_Popup_Shown = "//ga/facebook/share_popup_shown";
			public const string Facebook_Share_Tap = "//ga/facebook/share_tap";
			public const string Facebook_Share_Complete = "//ga/facebook/share_complete";
			public const string Facebook_Share_Failed = "//ga/facebook/share_failed";

			public static readonly string[] All = new string[] {
				Race_Tap, MainStore_Tap, Leaderboard_Tap, HomeSettings_Tap, CharacterStore_Tap, WeaponStore_Tap,
				SpecialStore_Tap, Character_Selected, Character_Purchased, Video_Started, Video_Watched,
				Facebook_Popup_Shown, Facebook_Connect_Tap, Facebook_Connected, Facebook_Share_Popup_Shown,
				Facebook_Share_Tap, Facebook_Share_Complete, Facebook_Share_Failed
			};
		}

		static bool _IsInitialized;

		/// <summary>
		/// Called at every start and every return to the foreground; it subscribes only once.
		/// </summary>
		public static void Init()
		{
			if (_IsInitialized)
			{
				return;
			}
			_IsInitialized = true;
			foreach (string topic in EventSubscribeMessages.All)
			{
				MessageBroker.Subscribe(topic, OnEventMessage);
			}
		}

		/// <summary>
		/// Without the Google Analytics object in the scene the event is dropped.
		/// </summary>
		static void OnEventMessage(string topic, IDictionary<string, object> attributes)
		{
			if (null == GoogleAnalyticsV4.instance)
			{
				return;
			}
			string[] parts = topic.Split('/');
			StringBuilder label = new StringBuilder();
			if (attributes != null)
			{
				foreach (KeyValuePair<string, object> attribute in attributes)
				{
					if (label.Length > 0) label.Append(",");
					label.Append(attribute.Key).Append("=").Append(attribute.Value);
				}
			}
			GoogleAnalyticsV4.instance.LogEvent(parts[parts.Length - 2], parts[parts.Length - 1], label.ToString(), 0);
		}
	}
}
