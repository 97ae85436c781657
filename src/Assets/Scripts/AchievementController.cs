using UnityEngine;
using System.Collections.Generic;

/**
 * Esta clase implementa la actualizacion de los logros en Play Services. 
 * Los metodos de esta clase actualizan los logros de forma directa. 
 * */
public class AchievementController : MonoBehaviour {
	
	//Referencia a singleton
	private static AchievementController _instance = null;
	public static AchievementController Instance {
		get{
				if(_instance == null){
					_instance = GameObject.FindGameObjectWithTag("Services").GetComponent<AchievementController>();
				}
				return _instance;
		}
	}
	
	/**
 	* Metodo para mostrar los logros de Play Services
 	* */
	public void ShowAchievements(){
		SA_Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
	}
	
	private bool init = false;
	
	private int maxStageNum;
	
	//Guarda en un diccionario los id de logros y si ha sido completado o no
	private Dictionary<string, bool> achievementsCompleted = new Dictionary<string, bool>();
	
	// Handle initialization
	void Awake(){
		// Subscribed in Awake so that Init, and with it all achievement tracking, waits until the
		// player connects.
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
	}
	
	/**
 	* Metodo que se llama cuando el jugador se ha conectado a Play Services
 	* */
	private void OnPlayerConnected(){
		Init();
	}
	
	/**
 	* Inicializa la clase y sincroniza los logros locales con los de Play Services.
 	* */
	private void Init(){
		
		// Init runs on every OnPlayerConnected, so this guard keeps a reconnect from subscribing
		// the handlers a second time.
		if(init){
			return;
		}
		
		//Lista de logros de la aplicacion
		List<string> achievementIds = new List<string>(){
													Constants.ACHIEVEMENT_BUY_POWERUP,
													Constants.ACHIEVEMENT_BUY_SKIN,
													Constants.ACHIEVEMENT_COLLECT_BONES_100,
													Constants.ACHIEVEMENT_COLLECT_BONES_1000,
													Constants.ACHIEVEMENT_COLLECT_BONES_10000,
													Constants.ACHIEVEMENT_UNLOCK_ALL_STAGES,
													Constants.ACHIEVEMENT_UNLOCK_RANDOM_MODE
												  };
		
		//Actualizacion de los cambios en las estrellas, compra de skins, compra de powerups
		GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
		gameInfo.EventOnScoreChange += OnScoreChange;
		gameInfo.EventOnUnlockedStage += (GameStateInfo obj) => OnUnlockStage(obj.StageUnlocked);
		SkinsManager.Instance.EventBuySkin += OnBuySkin;
		PowerupsManager.Instance.EventBuyPowerup += OnBuyPowerup;
		
		//Sincronizar
		achievementsCompleted.Clear();
		foreach(string aid in achievementIds){
			// An achievement counts as done only at progress 100 or more. Done entries are never
			// sent to the service again.
			achievementsCompleted.Add(aid, SA_Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress(aid) >= 100);
		}
		// Set before SynchronizeAchievements runs, because UpdateAchievement and
		// UpdateScoreAchievement return early while init is false. Moving it later would make the
		// startup sync do nothing.
		init = true;
		
		SynchronizeAchievements(gameInfo);
	}
	
	/**
 	* Metodo para llamar al conectarse a GPlay y sincronizar los logros locales con los creados
 	* anteriormente.
 	* */
	private void SynchronizeAchievements(GameStateInfo gameInfo){
		OnScoreChange(gameInfo);
		
		if(SkinsManager.Instance.SkinBought){
			// The handlers ignore their argument, so null is passed.
			OnBuySkin(null);
		}
		
		if(PowerupsManager.Instance.PowerupBought){
			OnBuyPowerup(null);
		}
		
		if(GameStateManager.Instance.IsRandomModeUnlocked()){
			OnUnlockRandomMode();
		}
		
		// OnUnlockStage compares against maxStageNum, so it is assigned here before the check that
		// follows. Until then it holds 0.
		maxStageNum = StageController.Instance.MaxStageNum();
		if(StageController.Instance.MaxUnlockedStageNum() >= maxStageNum){
			OnUnlockStage(maxStageNum);
		}
		
	}
	
	/**
 	* Método para coprar Skins, actualiza el logro correspondiente
 	* */
	private void OnBuySkin(Skin skin){
		UpdateAchievement(Constants.ACHIEVEMENT_BUY_SKIN);
	}
	
	
	/**
 	* Método para comprar Powerups, actualiza el logro correspondiente
 	* */
	private void OnBuyPowerup(Powerup powerup){
		UpdateAchievement(Constants.ACHIEVEMENT_BUY_POWERUP);
	}
	
	/**
 	* Método para desbloquear Stages, actualiza el logro correspondiente
 	* */
	private void OnUnlockStage(int stage){
		if(stage >= maxStageNum){
			UpdateAchievement(Constants.ACHIEVEMENT_UNLOCK_ALL_STAGES);
		}
	}
	
	/**
 	* Método para desbloquear el modo aleatorio
 	* */
	private void OnUnlockRandomMode(){
		UpdateAchievement(Constants.ACHIEVEMENT_UNLOCK_RANDOM_MODE);
	}
	
	/**
 	* Método para guardar un logro, actualiza el logro correspondiente
 	* */
	private void OnScoreChange(GameStateInfo gameInfo){
		UpdateScoreAchievement(Constants.ACHIEVEMENT_COLLECT_BONES_100, gameInfo.TotalScore, 100);
		UpdateScoreAchievement(Constants.ACHIEVEMENT_COLLECT_BONES_1000, gameInfo.TotalScore, 1000);
		UpdateScoreAchievement(Constants.ACHIEVEMENT_COLLECT_BONES_10000, gameInfo.TotalScore, 10000);
	}
	
	
	/**
 	* Actualiza los logros en función de un identificador y un metodo
 	* */
	private void UpdateAchievement(string achievementId){
		if(!init){
			return;
		}
		// The indexer throws for any id not added in Init, so a new achievement must also go into
		// the achievementIds list there.
		if(!achievementsCompleted[achievementId]){
			SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(achievementId);
			achievementsCompleted[achievementId] = true;
		}
	}
	
	/**
 	* Actualiza los logros de score en función de un identificador y un metodo
 	* */
	private void UpdateScoreAchievement(string achievementId, int score, int achievementScore){
		if(!init){
			return;
		}
		if(!achievementsCompleted[achievementId]){
			if(score >= achievementScore){
				SA_Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(achievementId, 100f);
				achievementsCompleted[achievementId] = true;
			}else{
				// Sends the share reached as a percentage, so a score of 250 toward 1000 gives 25.
				SA_Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(achievementId, Mathf.Min(100f, ((float)score / (float)achievementScore)*100f));
			}
		}
	}
}
