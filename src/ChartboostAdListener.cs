using UnityEngine;

/// <summary>
/// Forwards the Chartboost agent's static ad events to per-event handlers that only log; it keeps
/// one copy alive across scene loads.
/// </summary>
public class ChartboostAdListener : MonoBehaviour {

	// Show Debug Logs
	public bool debug = true;

    // Whether the GameObject containing this script has been found or not
    static bool _instanceFound = false;

    // Called when the script instance is being loaded
    private void Awake() {

        // Setup the GameObject to not be destroyed on next scene load
        ChartboostAdAgent.RetainGameObject(ref _instanceFound, gameObject);

        // Initialize Chartboost Ad Lib
        ChartboostAd.Instance();

	}

    // This function is called when the object becomes enabled and active
    private void OnEnable() {

		// MoreApps Hooks
		ChartboostAdAgent.OnReceiveAdMoreApps += OnReceiveAdMoreApps;
		// Each handler added here must be removed again in OnDisable, since the static events
		// would otherwise hold this disabled object and fire into it.
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps += OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps += OnDismissScreenMoreApps;

		// Interstitial Hooks
		ChartboostAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		// Interstitial handlers follow the same subscribe-in-OnEnable, unsubscribe-in-OnDisable
		// pairing as the MoreApps ones.
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		ChartboostAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;

        // Ad Clicked Hooks
        ChartboostAdAgent.OnAdMoreAppsClicked += OnAdMoreAppsClicked;
        // Click events exist only for MoreApps and interstitials; rewarded-video clicks are wired
        // in the block below.
        ChartboostAdAgent.OnAdInterstitialClicked += OnAdInterstitialClicked;

		// Rewarded Video Hooks
	    ChartboostAdAgent.OnReceiveAdRewardedVideo += OnReceiveAdRewardedVideo;
		// The completed event carries the reward amount; nothing here grants it, so any payout has
		// to be done elsewhere.
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo += OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo += OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo += OnDismissScreenRewardedVideo;
        ChartboostAdAgent.OnAdRewardedVideoCompleted += OnAdRewardedVideoCompleted;
        ChartboostAdAgent.OnAdRewardedVideoClicked += OnAdRewardedVideoClicked;

	}

    // This function is called when the behaviour becomes disabled or inactive
    private void OnDisable() {

		// MoreApps Hooks
		ChartboostAdAgent.OnReceiveAdMoreApps -= OnReceiveAdMoreApps;
		// Removal mirrors the subscriptions one for one; a missed line leaves a stale delegate on
		// the static event.
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps -= OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps -= OnDismissScreenMoreApps;

        // Interstitial Hooks
        ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        // Same pairing for interstitial handlers.
        ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        ChartboostAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
        ChartboostAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;

		// Ad Clicked Hooks
        ChartboostAdAgent.OnAdMoreAppsClicked -= OnAdMoreAppsClicked;
        // Same pairing for click handlers.
        ChartboostAdAgent.OnAdInterstitialClicked -= OnAdInterstitialClicked;

		// Rewarded Video Hooks
	    ChartboostAdAgent.OnReceiveAdRewardedVideo -= OnReceiveAdRewardedVideo;
        // Same pairing for rewarded-video handlers, including the completed and clicked events.
        ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo -= OnFailedToReceiveAdRewardedVideo;
        ChartboostAdAgent.OnPresentScreenRewardedVideo -= OnPresentScreenRewardedVideo;
        ChartboostAdAgent.OnDismissScreenRewardedVideo -= OnDismissScreenRewardedVideo;
        ChartboostAdAgent.OnAdRewardedVideoCompleted -= OnAdRewardedVideoCompleted;
        ChartboostAdAgent.OnAdRewardedVideoClicked -= OnAdRewardedVideoClicked;

	}

	// Called when a MoreApps ad is received
	private void OnReceiveAdMoreApps(string location) {

		// Every handler logs only while debug is set; with it off, all events are received and
		// ignored.
		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnReceiveAdMoreApps() Fired. Location: " + location);
		}

	}

	// Called when a MoreApps ad fails to load
	private void OnFailedToReceiveAdMoreApps(string location, string err) {

		// The error text is logged as received; it is not acted on.
		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdMoreApps() Fired. Location: " + location + ", Error: " + err);
		}

	}

	// Called when a MoreApps ad is shown
	private void OnPresentScreenMoreApps(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnPresentScreenMoreApps() Fired. Location: " + location);
		}

	}

	// Called when a MoreApps ad is dismissed
	private void OnDismissScreenMoreApps(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnDismissScreenMoreApps() Fired. Location: " + location);
		}

	}

	// Called when an interstitial ad is received
	private void OnReceiveAdInterstitial(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired. Location: " + location);
		}

	}

	// Called when an interstitial ad fails to load
	private void OnFailedToReceiveAdInterstitial(string location, string err) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err);
		}

	}

	// Called when an interstitial ad is shown
	private void OnPresentScreenInterstitial(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired. Location: " + location);
		}

	}

	// Called when an interstitial ad is dismissed
	private void OnDismissScreenInterstitial(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired. Location: " + location);
		}

	}

	// Called when a MoreApps ad is clicked
	private void OnAdMoreAppsClicked(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnAdMoreAppsClicked() Fired. Location: " + location);
		}

	}

	// Called when an interstitial ad is clicked
	private void OnAdInterstitialClicked(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnAdInterstitialClicked() Fired. Location: " + location);
		}

	}

	// Called when a rewarded video ad is received
	private void OnReceiveAdRewardedVideo(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnReceiveAdRewardedVideo() Fired. Location: " + location);
		}

	}

	// Called when a rewarded video ad fails to load
	private void OnFailedToReceiveAdRewardedVideo(string location, string err) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdRewardedVideo() Fired. Location: " + location + ", Error: " + err);
		}

	}

	// Called when a rewarded video ad is shown
	private void OnPresentScreenRewardedVideo(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnPresentScreenRewardedVideo() Fired. Location: " + location);
		}

	}

	// Called when a rewarded video ad is dismissed
	private void OnDismissScreenRewardedVideo(string location) {

		if (debug == true) {
			Debug.Log(GetType().ToString() + " - OnDismissScreenRewardedVideo() Fired. Location: " + location);
		}

	}

    // Called when the video has been completely watched by the user
    private void OnAdRewardedVideoCompleted(string location, int reward) {

        if (debug == true) {
            // The reward is only logged; no money or state changes on completion.
            Debug.Log(GetType().ToString() + " - OnAdRewardedVideoCompleted() Fired. Location: " + location + ", reward: " + reward);
        }

    }

    // Called when the video has been clicked by the user
    private void OnAdRewardedVideoClicked(string location) {

        if (debug == true) {
            Debug.Log(GetType().ToString() + " - OnAdRewardedVideoClicked() Fired. Location: " + location);
        }

    }

}
