/*
 * Drives rewarded video ads through the Fyber plugin. Awake starts the SDK for the current
 * platform and schedules a first request, and the Fyber callbacks store the available ad or clear
 * it. ShowVideo plays the stored ad and remembers the caller's reward callback. OnAdFinished runs
 * that callback only for a rewarded view that finished normally, then queues the next request
 * after a short random delay. requestingVideo and rewardedVideoAd together keep at most one
 * request in flight. On iOS the game is paused through time scale and audio while an ad plays.
 */
using System;
using UnityEngine;
using FyberPlugin;

public class VideoAdsController : MonoBehaviour
{
	private static VideoAdsController _instance = null;
	public static VideoAdsController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindGameObjectWithTag("Services").GetComponent<VideoAdsController>();
			}
			return _instance;
		}
	}

	private bool isActive;
	private Ad rewardedVideoAd;
	private Action videoCallback;
	private bool requestingVideo;
	private bool debug = false;
	private bool gamePaused;
	/// <summary>
	/// Starts true so the first Update also calls AndroidResume. OnApplicationPause sets it again
	/// on every pause change, so each AndroidPause is followed by a resume on the next frame.
	/// </summary>
	private bool was_paused = true;

	private void Awake()
	{
		string appID = string.Empty;
		if(Application.platform == RuntimePlatform.Android)
		{
			appID = Constants.FYBER_ANDROID_APPID;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			appID = Constants.FYBER_IOS_APPID;
		}

		// On other platforms appID stays empty and isActive stays false, so RequestVideoCo exits
		// at once and no ads are requested.
		if(string.IsNullOrEmpty(appID)) return;

		FyberPlugin.Fyber.With(appID).Start();
		this.isActive = true;
		FyberAdColonyFix.AndroidInitializePlugin ();

		this.StartCoroutine(this.RequestVideoCo(12f));
	}

	public void ShowVideo(Action callback)
	{
		// With free videos enabled the reward is granted immediately and no ad is played.
		if (Constants.FREE_VIDEOS)
		{
			if (callback != null) callback();
			return;
		}

		if(this.rewardedVideoAd != null)
		{
			this.rewardedVideoAd.Start();
			this.PauseGame();
			this.videoCallback = callback;
			// The ad is single use, and clearing it makes ExistsVideoAvailable false until a new
			// one arrives.
			this.rewardedVideoAd = null;
		}
	}

	public void RequestVideo()
	{
		StartCoroutine(RequestVideoCo(0.5f));
	}

	public bool ExistsVideoAvailable()
	{
		return (Constants.FREE_VIDEOS || this.rewardedVideoAd != null);
	}
		

	#region Fyber Callbacks

	private void OnEnable()
	{
		// Get registered when an ad is available
		FyberCallback.AdAvailable += OnAdAvailable;
		
		// Get registered when an ad is unavailable
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
		
		// Get registered when an ad request fails
		FyberCallback.RequestFail += OnRequestFail;
		
		// Get registered when an ad starts
		FyberCallback.AdStarted += OnAdStarted;
		
		// Get registered when an ad finishes
		FyberCallback.AdFinished += OnAdFinished;
		
		// Get registered when a native exception is captured by the Fyber native SDK
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
	}
	
	
	private void OnDisable()
	{
		// Remove the AdAvailable registration when disabled
		FyberCallback.AdAvailable -= OnAdAvailable;
		
		// Remove the AdNotAvailable registration
		FyberCallback.AdNotAvailable -= OnAdNotAvailable;
		
		// Remove the RequestFail registration
		FyberCallback.RequestFail -= OnRequestFail;
		
		// Remove the AdStarted registration
		FyberCallback.AdStarted -= OnAdStarted;
		
		// Remove the AdFinished registration
		FyberCallback.AdFinished -= OnAdFinished;

		// Remove the NativeError registration
		FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
	}
		
	/// <summary>
	/// Callback for when an ad is available
	/// </summary>
	/// <param name="ad">The available ad.</param>
	private void OnAdAvailable(Ad ad)
	{
		switch (ad.AdFormat)
		{
			case AdFormat.REWARDED_VIDEO :
				this.rewardedVideoAd = ad;
				this.requestingVideo = false;

				if (this.debug)
				{
					new MobileNativeMessage("Video Available!", string.Empty);
				}
			break;
		}
	}
		
	private void OnAdNotAvailable(AdFormat adFormat)
	{
		switch (adFormat)
		{
			case AdFormat.REWARDED_VIDEO :
				this.rewardedVideoAd = null;
				this.requestingVideo = false;

				if (this.debug)
				{
					new MobileNativeMessage("Video No Available :(", string.Empty);
				}

				break;
		}
	}
		
	private void OnRequestFail(RequestError error)
	{
		Debug.Log("OnRequestError: " + error.Description);
		this.requestingVideo = false;

		if (this.debug)
		{
			new MobileNativeMessage("OnRequestError", error.Description);
		}

		// Resumes only if ShowVideo paused the game, which happens on iOS alone.
		if (this.gamePaused)
		{
			this.ResumeGame();
		}
	}
		
	private void OnAdStarted(Ad ad)
	{
		switch (ad.AdFormat)
		{
			case AdFormat.REWARDED_VIDEO :
				this.rewardedVideoAd = null;
			break;
		}
	}
		
	private void ResumeGame()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Time.timeScale = 1;
			AudioController.Instance.EnableAudio();
			this.gamePaused = false;
		}
	}

	private void PauseGame()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Time.timeScale = 0;
			AudioController.Instance.DisableAudio();
			this.gamePaused = true;
		}
	}

	private void OnAdFinished(AdResult result)
	{
		this.ResumeGame();

		switch (result.AdFormat)
		{
			case AdFormat.REWARDED_VIDEO :

				if (this.debug)
				{
					new MobileNativeMessage("Video finished!", "status = " + result.Status + ", message = " + result.Message);	
				}

				// The reward needs status OK, a stored callback and a message containing
				// CLOSE_FINISHED. Any other result grants nothing.
				if (result.Status == AdStatus.OK && this.videoCallback != null && result.Message != null)
				{
					if (result.Message.Contains("CLOSE_FINISHED"))
					{
						this.videoCallback();
					}
				}

			break;
		}

		// Queues a fresh request after a random 1 to 2 second delay. RequestVideoCo still skips it
		// when an ad is already held or a request is in flight.
		this.StartCoroutine(this.RequestVideoCo(UnityEngine.Random.Range(1f, 2f)));
	}

	private System.Collections.IEnumerator RequestVideoCo(float delay)
	{
		if (!this.isActive || this.requestingVideo) yield break;
		if (this.ExistsVideoAvailable()) yield break;

		// The flag is set before the delay, so calls made during the wait return at the first
		// check. The available, not-available and request-fail callbacks clear it.
		this.requestingVideo = true;
		yield return new WaitForSeconds(delay);
		RewardedVideoRequester.Create()
			.NotifyUserOnCompletion(false)
			.Request();

		if (this.debug)
		{
			new MobileNativeMessage("Requesting Video", string.Empty);
		}
	}

	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		Debug.Log("OnNativeExceptionReceivedFromSDK: " + message);

		if (this.gamePaused)
		{
			this.ResumeGame();
		}
	}

	#endregion

	private void OnApplicationPause(bool pauseStatus)
	{
		this.was_paused = true;

		FyberAdColonyFix.AndroidPause();
	}

	private void Update()
	{
		if (this.was_paused == true)
		{
			this.was_paused = false;

			FyberAdColonyFix.AndroidResume();
		}
	}

}
