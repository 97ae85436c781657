/// <summary>
/// Game modes: MAIN (classic), STAGES (stage selector) and RANDOM. MAIN must stay 0.
/// </summary>
public enum GameMode
{
    MAIN = 0,
    STAGES,
    RANDOM
}
