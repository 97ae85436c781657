/*
 * A collectable that shows and grants a score multiplier. The SCORE_MULTIPLIER type offers one
 * more than the current game multiplier, and every other type offers 1. Collecting it adds the
 * value and shows a message.
 */
using UnityEngine;
using TMPro;

public class ScoreMultiplierCollectable : Collectable
{    
    public TextMeshPro text;
    
    private int multiplier = 1;
    
    protected override void InternalInit ()
    {
        base.InternalInit ();
        // This is read once at init, so with a current multiplier of 2 the label shows x3.
        int currentMultiplier = GameStateManager.Instance.GetScoreMultiplier ();
        if (this.type == CollectableType.SCORE_MULTIPLIER)
        {
            multiplier = currentMultiplier + 1;
        }
        else
        {
            multiplier = 1;
        }
        text.text = "x" + multiplier.ToString();
    }

    protected override void PlaySound ()
    {
        // A multiplier of 1 plays the lose-multiplier sound instead.
        if (multiplier <= 1) 
        {
            AudioController.Instance.PlayItemCollectSound (CollectableType.LOSE_MULTIPLIER);
        } 
        else 
        {
            AudioController.Instance.PlayItemCollectSound (CollectableType.SCORE_MULTIPLIER);
        }
    }

    protected override void OnCollected ()
    {
        base.OnCollected ();
        GameStateManager.Instance.AddScoreMultiplier (multiplier);
        HudController.Instance.ShowMultiplierMessage ("x" + multiplier.ToString ());
    }
}
