/*
 * Initializes the Facebook SDK on Awake if it is not ready yet and records an app activation once
 * it is, logging a message if initialization fails.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookManager : MonoBehaviour {

	void Awake() {
		if(!FB.IsInitialized) {
			FB.Init(InitCallback);
		} else {
			FB.ActivateApp();
		}
	}

	void InitCallback() {
		if(FB.IsInitialized) {
			FB.ActivateApp();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}
}
