/*
 * Sends game events to several analytics back ends: Unity Analytics, the Facebook SDK, Adjust and
 * the Spitfire Davinci event logger. Each public method builds its own payload and sends it at
 * once. No state is kept, so the methods can be called in any order once the SDK singletons exist.
 * The app-start event goes out from Start.
 */
using SpitfireApi;
using SpitfireApi.Singleton;
using com.adjust.sdk;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Analytics;
using DavinciConnector;

public class AnalyticsManager : MonoBehaviour {

	void Awake() {
	}

	private void Start() {
		Spitfire.Instance.DavinciEvents.LogEvent(DavinciEventType.AppStart);
	}

	/// <summary>
	/// The level is fixed at 1. It is sent as an int to Unity Analytics and as a string in
	/// TrackVars.
	/// </summary>
	public void StartLevel() {
		int level = 1;
		Analytics.CustomEvent("startLevel", new Dictionary<string, object>
						  {
							{ "level", level}
						  });
		TrackVars trackVars = TrackVars.Create();
		trackVars.Add("level", level.ToString());
		Spitfire.Instance.DavinciEvents.LogCustomEvent("startLevel", trackVars);
	}

	public void WatchedVideo() {
		int level = 1;
		Analytics.CustomEvent("watchedVideo", new Dictionary<string, object>
						  {
							{ "level", level}
						  });
		TrackVars trackVars = TrackVars.Create();
		trackVars.Add("level", level.ToString());
		// The same action is logged to Davinci under the name continueUsed and is also reported to
		// Adjust.
		Spitfire.Instance.DavinciEvents.LogCustomEvent("continueUsed", trackVars);
		AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
		Adjust.trackEvent(adjustEvent);
	}

	public void PurchaseIAP(string id, decimal price, string currencyCode) {
		Analytics.Transaction(id, price, currencyCode);

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["purchase_id"] = id;
		// Facebook takes the price as a float, so the decimal is narrowed here; the other two
		// calls receive the decimal as is.
		FB.LogPurchase((float)price, currencyCode, parameters);

		TrackVars trackVars = TrackVars.Create();
		trackVars.Add("productId", id);
		trackVars.Add("price", price);
		trackVars.Add("currencyCode", currencyCode);
		Spitfire.Instance.DavinciEvents.LogCustomEvent("purchaseIAP", trackVars);
	}

	/// <summary>
	/// The three ad methods differ only in ad_class. All of them log under the one event name
	/// ShowAd, with ad_info set to clicked or view.
	/// </summary>
	public void AdBanner(bool wasClicked) {
		string val = wasClicked ? "clicked" : "view";

		TrackVars trackVars = TrackVars.Create();
		trackVars.Add("ad_info", val);
		trackVars.Add("ad_class", "banners");
		trackVars.Add("generated_rev", true);
		Spitfire.Instance.DavinciEvents.LogCustomEvent("ShowAd", trackVars);
	}

	public void AdInterstitial(bool wasClicked) {
		string val = wasClicked ? "clicked" : "view";

		TrackVars trackVars = TrackVars.Create();
		trackVars.Add("ad_info", val);
		trackVars.Add("ad_class", "interstitials");
		trackVars.Add("generated_rev", true);
		Spitfire.Instance.DavinciEvents.LogCustomEvent("ShowAd", trackVars);
	}

	public void AdRewardedVideo(bool wasClicked) {
		string val = wasClicked ? "clicked" : "view";

		TrackVars trackVars = TrackVars.Create();
		trackVars.Add("ad_info", val);
		trackVars.Add("ad_class", "videos");
		trackVars.Add("generated_rev", true);
		Spitfire.Instance.DavinciEvents.LogCustomEvent("ShowAd", trackVars);
	}
}
