// Stand-in for the Facebook SDK for Unity (Facebook.Unity): each call prints what it received.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
	public static class FB {
		public static bool IsInitialized;
		/// <summary>
		/// Always succeeds and calls back at once, inside Init; the real SDK calls back after
		/// initializing.
		/// </summary>
		public static void Init(Action onInitComplete) {
			Debug.Log("FB.Init");
			IsInitialized = true;
			onInitComplete();
		}
		public static void ActivateApp() => Debug.Log("FB.ActivateApp");
		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters) => Debug.Log("FB.LogPurchase " + logPurchase + " " + currency + " " + string.Join(", ", parameters));
	}
}
