/// <summary>
/// An object attached to a game state through GameStateManager.AttachObserver.
/// </summary>
public interface IGameStateObserver
{
    void OnGameStateInit(GameStateType type);

    void OnGameStatePlay(GameStateType type);

    void OnGameStateStop(GameStateType type);

    void OnGameStatePause(GameStateType type);

    void OnGameStateResume(GameStateType type);

    void OnGameStateDestroy(GameStateType type);

    void OnGameStateEvent(GameStateType type, GameStateEventType ev, object arg);
}
