// Stand-in of Unity Analytics (UnityEngine.Analytics) for running the game here: each custom event is printed as a line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		InvalidData
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string values = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			Debug.Log("[Analytics] " + customEventName + ": " + values);
			return AnalyticsResult.Ok;
		}
	}
}
