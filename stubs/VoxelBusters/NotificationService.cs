// Stand-in for VoxelBusters Native Plugins' local notifications: nothing reaches a device;
// each scheduled notification is printed and kept in `scheduled` (pending) and `history` (all) for tests.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public class CrossPlatformNotification
	{
		public string AlertBody;
		public DateTime FireDate;
		/// <summary>The game's eNotificationRepeatInterval (declared in src/Plugins).</summary>
		public Enum RepeatInterval;
		public IDictionary UserInfo;
		public iOSSpecificProperties iOSProperties;
		public AndroidSpecificProperties AndroidProperties;

		public class iOSSpecificProperties
		{
			public bool HasAction;
			public string AlertAction;
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle;
			public string TickerText;
			public string CustomSound;
			public string LargeIcon;
		}
	}

	public class NotificationService
	{
		/// <summary>Notifications scheduled and not cancelled since.</summary>
		public static List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();
		/// <summary>Every notification ever scheduled.</summary>
		public static List<CrossPlatformNotification> history = new List<CrossPlatformNotification>();

		public static void reset()
		{
			scheduled.Clear();
			history.Clear();
		}

		public string ScheduleLocalNotification(CrossPlatformNotification _notification)
		{
			scheduled.Add(_notification);
			history.Add(_notification);
			Console.WriteLine("[notification] at " + _notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + _notification.AlertBody);
			return history.Count.ToString();
		}

		public void CancelAllLocalNotification()
		{
			if (scheduled.Count > 0)
				Console.WriteLine("[notification] " + scheduled.Count + " cancelled");
			scheduled.Clear();
		}

		public void ClearNotifications() { }
	}
}
