/// <summary>
/// The states of the game's state machine (GameStateManager). NONE is the state before the first one.
/// </summary>
public enum GameStateType
{
    NONE,
    SPLASH_SCREEN,
    MAIN_MENU,
    GAMEMODE_SELECTOR,
    STAGE_SELECTOR,
    SURVIVAL_MENU,
    PLAYING,
    CONTINUE_MENU,
    GAME_OVER,
    POWERS_MENU,
    SKINS_MENU,
    SETTINGS,
    CREDITS
}
