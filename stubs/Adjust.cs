// Stand-in for the Adjust attribution SDK (com.adjust.sdk): each call prints what it received.
using UnityEngine;

namespace com.adjust.sdk {
	public class AdjustEvent {
		public string eventToken;
		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
	}

	public static class Adjust {
		/// <summary>
		/// Only logs the token here; the real Adjust SDK sends the event.
		/// </summary>
		public static void trackEvent(AdjustEvent adjustEvent) => Debug.Log("Adjust.trackEvent " + adjustEvent.eventToken);
	}
}
