/// <summary>
/// Events raised by GameStateManager to the observers of the current state.
/// PLAYER_COLLISION: the player died (no argument). PLAYER_KILLED: an item was collected (a CollectableInfo).
/// ADD_SCORE: score was added (a ScoreInfo).
/// </summary>
public enum GameStateEventType
{
    PLAYER_COLLISION,
    PLAYER_KILLED,
    ADD_SCORE
}
