/**
 * Clase para almacenar las constantes usadas a lo largo de la aplicación
 * */
public class Constants 
{
	
	//Estado en el que se inicializa el juego
	public static string DEFAULT_LANGUAGE = "es";
	public static GameStateType INITIAL_GAMESTATE = GameStateType.SPLASH_SCREEN;
	
	//True para versiones de producción
	public static bool MOBILE_DEPLOY = true;
	public static int INITIAL_SCORE = 0;
	/// <summary>
	/// Fields here without an initializer start at the C# defaults: 0 for MIN_COINS, and false for
	/// SHOW_BLOOD, ALLOW_REMOVE_ADS and FGL_VERSION.
	/// </summary>
	public static int MIN_COINS;
	public static int TIME_BETWEEN_GIFTS = 600;
	public static bool ALL_UNLOCKED = false;
	public static bool ALL_POWERUPS_UNLOCKED = false;
	
	//False para que todos los videos sean gratuitos
	public static bool FREE_VIDEOS = false;
	
	//True para que se resetee el estado al empezar el juego
	public static bool CLEAR_STATE_AT_START = false;
	
	//True para que se vea la sangre en el juego
	public static bool SHOW_BLOOD;
	
	//False si se desea la posibilidad de que no se vean los videos en la aplicacion
	public static bool ALLOW_CONTINUE = true;
	
	//True para que el movimiento del raton afecte al movimiento de los globos
	public static bool RELATIVE_MOUSE_MOVEMENT = false;
	
	//True para evitar eventos y estados de la aplicación
	public static bool DEBUG_MODE = false;
	
	//True para que se apliquen efectos en los globos
	public static bool LOW_QUALITY = false;
	
	//True para activar los anuncios de Chartboost
	public static bool SHOW_ADS = false;
	
	//False para que no se apliquen las compras del quitar anuncios
	public static bool ALLOW_REMOVE_ADS;
	
	//Score mínimo para continuar una pantalla
	public static int MIN_SCORE_TO_CONTINUE = 15;
	
	//Mostrar los powerups o no
	public static bool SHOW_POWERUPS = true;
	
	//Cost mínimo y máximo para contnuar una partida
	public static int CONTINUE_MIN_COST = 150;
	/// <summary>
	/// Together with CONTINUE_MIN_COST this bounds the continue price to the range 150 to 450.
	/// </summary>
	public static int CONTINUE_MAX_COST = 450;
	public static int CONTINUE_MAX_BUYINAROW = 1;
	public static int CONTINUE_MAX_INAROW = 2;
	
	//Cost para desbloquear una skin
	public static int UNLOCK_SKIN_RANDOM_COST = 500;
	public static int UNLOCK_SKIN_COST = 1500;
	
	//Tiempo entre cada actualizacion de multiplicador
	public static float MULTIPLIERS_TIME_TO_LIVE = 5;
	
	//Multiplicador máximo
	public static int MAX_MULTIPLIER = 32;
	
	//Tiempo que se da por cada hueso rotado
	public static int TIME_BONUS_PER_HIT = 20;
	
	//Delay entre que el murciélago muere y se activa la pantalla de GAMEOVER
	public static float DELAY_ON_DEATH = 1.5f;
	
	//Tiempo máximo de tiempo bonus
	public static float DELAY_STAGE_CLEAR = 24;
	
	//Número de veces que se calcula el Update por segundo
	public static int TARGET_FRAME_RATE = 30;
	
	//Tiempo que se actualizan los huesos del Crusher
	public static float INVOKING_UPDATE_DELAY = 1f/40f;
	
	//Tamaño de la pantalla en la que se ha diseñado el juego
	public static int SCREEN_WIDTH_ORIGINAL = 600;
	/// <summary>
	/// 600 by 450 is a 4:3 design resolution.
	/// </summary>
	public static int SCREEN_HEIGHT_ORIGINAL = 450;
	
	//True si el movimiento del juego en Android se comporta como 
	//un joystick
	public static bool RELATIVE_MOBILE_MOVEMENT = true;
	
	//True para que la camara se agite en una explosion
	public static bool SHAKE_CAMERA_ON_EXPLOSION = true;
	
	//Botones
	public static string BUTTON_SHOOT = "Fire1";
	
	//Constantes de aparición de la UI
	public static float SHOW_DELAY_MAINMENU = 0.75f;
	public static float SHOW_DELAY_GAMEOVER = 0.75f;
	public static float SHOW_DELAY_STAGECLEAR = 2.75f;
	
	//Constante de resume del juego, ahorra bateria.
	public static float RESUME_GAME_SECONDS_SCALE = 0.65f;
	
	//Número de niveles jugados hasta que cambia de nivel en el RANDOM_MODE
	public static int RANDOM_CHANGE_EVERY = 15;
	
	//Número de stages necesarios para desbloquear el modo aleatorio
	public static int STAGE_TO_UNLOCK_RANDOM_MODE = 3;
	
	//Modo de juego actual
	private static GameMode game_mode;
	/// <summary>
	/// Setting GAME_MODE also resets GAME_SCORE_MODE to HIGHSCORE and recomputes RANDOM_MODE. Any
	/// other score mode must be assigned after the game mode or it is overwritten.
	/// </summary>
	public static GameMode GAME_MODE{
		set{
				game_mode = value;
				GAME_SCORE_MODE = GameScoreMode.HIGHSCORE;
				RANDOM_MODE = (game_mode == GameMode.RANDOM);
			}
		get{ return game_mode; }
	}
	
	/// <summary>
	/// Both fields are written by the GAME_MODE setter, so read them after the mode is set.
	/// </summary>
	public static GameScoreMode GAME_SCORE_MODE;
	public static bool RANDOM_MODE;
	public static bool FGL_VERSION;
	
	//Constantes de leaderboards (Play Services)
	public static string LEADERBOARD_ID_MAIN = "Main";
	/// <summary>
	/// Composite format string where {0} takes the stage number, so stage 3 gives "Stage 3".
	/// </summary>
	public static string LEADERBOARD_ID_STAGE = "Stage {0}";
	
	//Constantes necesarias para Fyber
	public static string FYBER_ANDROID_APPID = "YOUR_FYBER_ANDROID_APP_ID";
	public static string FYBER_IOS_APPID = "YOUR_FYBER_IOS_APP_ID";
	
	//Constantes necesarias para Play Services. iOS y Android
	public static string APPLE_APPID = "YOUR_APPLE_APP_ID";
	public static string ANDROID_APPID = "YOUR_ANDROID_APP_ID";
	
	//Constantes de los logros (Play Services)
	public static string ACHIEVEMENT_COLLECT_BONES_100 = "Collect100";
	public static string ACHIEVEMENT_COLLECT_BONES_1000 = "Collect1000";
	public static string ACHIEVEMENT_COLLECT_BONES_10000 = "Collect10000";
	public static string ACHIEVEMENT_UNLOCK_RANDOM_MODE = "UnlockRandomMode";
	public static string ACHIEVEMENT_BUY_POWERUP = "BuyPowerup";
	public static string ACHIEVEMENT_BUY_SKIN = "BuySkin";
	public static string ACHIEVEMENT_UNLOCK_ALL_STAGES = "UnlockAllStages";
	
	//Moneda por defecto
	public static string DEFAULT_CURRENCY_CODE = "US$";
}
