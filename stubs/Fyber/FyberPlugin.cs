// Stand-in for the Fyber SDK's Unity plugin (namespace FyberPlugin), rewarded video ads: no ad
// network is asked. A request always finds a rewarded video (AdAvailable at once); starting it
// reports AdStarted at once and, on the next frame, a video watched to its end (AdFinished with
// status OK and "CLOSE_FINISHED"). Each call says on the console what it did.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat
	{
		REWARDED_VIDEO
	}

	public enum AdStatus
	{
		OK
	}

	public class Fyber
	{
		private string appId;

		public static Fyber With(string appId)
		{
			Fyber fyber = new Fyber();
			fyber.appId = appId;
			return fyber;
		}

		public void Start()
		{
			Debug.Log("[Fyber] started with app id " + appId);
		}
	}

	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;
		public static event Action<string> NativeError;

		internal static void RaiseAdAvailable(Ad ad)
		{
			if (AdAvailable != null)
			{
				AdAvailable(ad);
			}
		}

		internal static void RaiseAdStarted(Ad ad)
		{
			if (AdStarted != null)
			{
				AdStarted(ad);
			}
		}

		internal static void RaiseAdFinished(AdResult result)
		{
			if (AdFinished != null)
			{
				AdFinished(result);
			}
		}
	}

	public class Ad
	{
		public AdFormat AdFormat { get; private set; }

		internal Ad(AdFormat format)
		{
			AdFormat = format;
		}

		// Shows the video: it starts now and is watched to its end by the next frame.
		public void Start()
		{
			Debug.Log("[Fyber] rewarded video shown");
			FyberCallback.RaiseAdStarted(this);
			new GameObject("FyberVideo").AddComponent<FyberVideo>().ad = this;
		}
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; private set; }
		public AdStatus Status { get; private set; }
		public string Message { get; private set; }

		internal AdResult(AdFormat format, AdStatus status, string message)
		{
			AdFormat = format;
			Status = status;
			Message = message;
		}
	}

	public class RequestError
	{
		public string Description { get; private set; }
	}

	public class RewardedVideoRequester
	{
		public static RewardedVideoRequester Create()
		{
			return new RewardedVideoRequester();
		}

		public RewardedVideoRequester NotifyUserOnCompletion(bool notifyUser)
		{
			return this;
		}

		public void Request()
		{
			Debug.Log("[Fyber] rewarded video requested: one is available");
			FyberCallback.RaiseAdAvailable(new Ad(AdFormat.REWARDED_VIDEO));
		}
	}

	// The video being watched: on the next frame it is closed, finished.
	internal class FyberVideo : MonoBehaviour
	{
		internal Ad ad;

		private void Update()
		{
			Destroy(gameObject);
			Debug.Log("[Fyber] rewarded video finished: CLOSE_FINISHED");
			FyberCallback.RaiseAdFinished(new AdResult(ad.AdFormat, AdStatus.OK, "CLOSE_FINISHED"));
		}
	}
}
