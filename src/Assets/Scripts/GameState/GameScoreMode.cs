/// <summary>
/// How a stage is scored: HIGHSCORE (beat the best score) or LEVELS (reach the score to complete it).
/// </summary>
public enum GameScoreMode
{
    HIGHSCORE,
    LEVELS
}
