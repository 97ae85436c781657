using System;

/// <summary>
/// The free gift: available Constants.TIME_BETWEEN_GIFTS seconds (wall clock) after the last one was consumed.
/// </summary>
public class GiftState
{
    public bool IsGiftAvailable()
    {
        return (DateTime.UtcNow - GameStatePrefs.GetLastGiftTime()).TotalSeconds >= Constants.TIME_BETWEEN_GIFTS;
    }

    public void ConsumeGift()
    {
        GameStatePrefs.SaveLastGiftTime(DateTime.UtcNow);
        GameStatePrefs.Save();
    }
}
