// Stand-in for Unity Analytics (UnityEngine.Cloud.Analytics): nothing is sent;
// each custom event is printed and kept in `events` for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		/// <summary>Every custom event sent so far (name, data), oldest first.</summary>
		public static List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static void reset() { events.Clear(); }

		public static void StartSDK(string _projectId)
		{
			Console.WriteLine("[analytics] started (" + _projectId + ")");
		}

		public static void CustomEvent(string _name, IDictionary<string, object> _data)
		{
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(_name, _data));
			var parts = new List<string>();
			if (_data != null)
				foreach (var pair in _data)
					parts.Add(pair.Key + "=" + pair.Value);
			Console.WriteLine("[analytics] " + _name + " {" + string.Join(", ", parts) + "}");
		}
	}
}
