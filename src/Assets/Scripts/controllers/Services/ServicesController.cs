using UnityEngine;
using System;

/// <summary>
/// Class that handle all in-game services features.
/// </summary>
public class ServicesController : MonoBehaviour {

	private Action onConnectFinishedCallback;
	private bool connecting = false;

	//singleton
	private static ServicesController _instance = null;
	public static ServicesController Instance { 
		get {
			if(_instance == null){
				_instance = GameObject.FindGameObjectWithTag("Services").GetComponent<ServicesController>();
			}

			return _instance;
		}
	}

	void Awake(){
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
	}

	void Start(){
	}

	void Update(){
		if(connecting && SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTING){
			connecting = false;

			if(onConnectFinishedCallback != null){
				onConnectFinishedCallback();
			}

			onConnectFinishedCallback = null;
		}
	}

	/// <summary>
	/// Connect with Google or Apple service.
	/// </summary>
	public void Connect(Action callback){
		try{
			//if there is no internet connection, we can't do anything
			if(!CheckInternetConnection()){
				MobileNativeMessage msg = new MobileNativeMessage(Localization.GetText("NO_INTERNET_CONNECTION_TITLE", true), Localization.GetText("NO_INTERNET_CONNECTION_DSC", true));
				if(callback != null){
					msg.OnComplete = callback;
				}
				return;
			}

			connecting = true;
			onConnectFinishedCallback = callback;

			UM_GameServiceManager.Instance.Connect();
		} catch(Exception e){
			LogError("Connect", e);
		}
	}

	void OnPlayerConnected() {
		try{
			GameStatePrefs.SaveUserSignedOut(false);

			SynchronizeLeaderboards();
		} catch(Exception e){
			LogError("OnPlayerConnected", e);
		}
	}

	private void SynchronizeLeaderboards(){
	}
	
	void OnPlayerDisconnected() {
		try{
			GameStatePrefs.SaveUserSignedOut(true);
		} catch(Exception e){
			LogError("OnPlayerDisconnected", e);
		}
	}


	/// <summary>
	/// Shows the leaderboard UI for the current leaderboard.
	/// </summary>
	public void ShowLeaderboard(){
		try{
			//if is not connected, try it
			if(!IsConnected()){
				if(!CheckInternetConnection()){
					MobileNativeMessage msg = new MobileNativeMessage(Localization.GetText("NO_INTERNET_CONNECTION_TITLE", true), Localization.GetText("NO_INTERNET_CONNECTION_DSC", true));
					return;
				}
				
				UM_GameServiceManager.Instance.Connect();
				return;
			}

			string leaderboard = GetCurrentLeaderboardId();
			if (string.IsNullOrEmpty(leaderboard))
				return;
			
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(leaderboard);
		} catch(Exception e){
			LogError("ShowLeaderboard", e);
		}
	}

	public void ShowStageLeaderboard(int stageNum){
		try{
			if(!IsConnected()){
				UM_GameServiceManager.Instance.Connect();
				return;
			}
			
			string leaderboard = string.Format(Constants.LEADERBOARD_ID_STAGE, stageNum);
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(leaderboard);
		} catch(Exception e){
			LogError("ShowStageLeaderboard", e);
		}
	}

	/// <summary>
	/// Determines whether the player is connected (Google or Apple Game Center).
	/// </summary>
	/// <returns><c>true</c> if this instance is connected; otherwise, <c>false</c>.</returns>
	public bool IsConnected(){
		return UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED;
	}

	/// <summary>
	/// Submits the score for the current game mode.
	/// </summary>
	/// <param name="score">Score.</param>
	public void SubmitScore(long score){
		try{
			//we only do that in Main mode because in stages mode is already done.
			if(Constants.GAME_MODE != GameMode.MAIN){
				return;
			}
			//if we are not connected, we do nothing.
			if(!IsConnected()){
				return;
			}

			string leaderboard = GetCurrentLeaderboardId();
			if (string.IsNullOrEmpty(leaderboard))
				return;
			UM_GameServiceManager.Instance.SubmitScore(leaderboard, score);
		} catch(Exception e){
			LogError("SubmitScore", e);
		}
	}

	private string GetCurrentLeaderboardId(){
		GameStateInfo info = GameStateManager.Instance.GetGameInfo();

		// si estamos en el MAIN_MENU o es el modo principal del juego
		// mandamos el score total de jugador
		if (Constants.GAME_MODE == GameMode.MAIN || info.CurrentState == GameStateType.MAIN_MENU){
			return Constants.LEADERBOARD_ID_MAIN;
		}
		else if (Constants.GAME_MODE == GameMode.STAGES) // si estamos en el modo de stages, mandamos solo el score de esta etapa
		{
			return string.Format(Constants.LEADERBOARD_ID_STAGE, info.StageNum);
		}
		else
		{
			return null;
		}

	}

	public void RateApp() {
		#if UNITY_ANDROID
		Application.OpenURL("market://details?id=" + Constants.ANDROID_APPID + "/");
		#elif UNITY_IPHONE
		Application.OpenURL("https://itunes.apple.com/us/app/castle-doom-basic-pack/id"+Constants.IOS_APPID);
		#endif
	}

	private void LogError(string method, Exception ex){
		Debug.LogError(string.Format("ServicesController - {0}:{1}", method, ex.Message));
	}

	public static bool CheckInternetConnection(){
		return true;
	}
}
