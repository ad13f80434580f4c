// Stand-in for the Spitfire/Davinci analytics SDK (SpitfireApi, DavinciConnector): each call prints what it received.
using System.Collections.Generic;
using DavinciConnector;
using UnityEngine;

namespace DavinciConnector {
	public enum DavinciEventType { AppStart }

	public class TrackVars {
		List<string> vars = new List<string>();
		public static TrackVars Create() => new TrackVars();
		public void Add(string key, object value) => vars.Add(key + "=" + value);
		public override string ToString() => string.Join(", ", vars);
	}
}

namespace SpitfireApi {
	public class DavinciEvents {
		public void LogEvent(DavinciEventType eventType) => Debug.Log("Davinci.LogEvent " + eventType);
		public void LogCustomEvent(string eventName, TrackVars trackVars) => Debug.Log("Davinci.LogCustomEvent " + eventName + " " + trackVars);
	}
}

namespace SpitfireApi.Singleton {
	public class Spitfire {
		public static Spitfire Instance = new Spitfire();
		public DavinciEvents DavinciEvents = new DavinciEvents();
	}
}
