// Stand-in for the GameAnalytics SDK (GA): design events are logged instead of sent.
using System.Globalization;

namespace GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				UnityEngine.Debug.Log("analytics: " + eventName);
			}

			public static void NewEvent(string eventName, float value)
			{
				UnityEngine.Debug.Log("analytics: " + eventName + " " + value.ToString(CultureInfo.InvariantCulture));
			}
		}
	}
}
