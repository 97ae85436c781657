/*
 * Displays one leaderboard row (position, user, score) and cross-fades it to new data with iTween.
 * ChangeItem stores the pending entry and fades the texts out. The fade-out completion callback
 * writes the pending entry, fades back in and clears it. While an entry is pending, further
 * ChangeItem calls are dropped. Show writes data directly, starts the texts transparent and fades
 * them in; the background is only toggled, never faded.
 */
using UnityEngine;

public class LeaderboardItemViewController : MonoBehaviour 
{
	public AnimController bg;
	public TextMeshAnimController positionText;
	public TextMeshAnimController userText;
	public TextMeshAnimController scoreText;

    LeaderboardItemInfo nextItem = null;

    /// <summary>
    /// Length of each fade; a fade-in also waits fadeInDelay on top of its own delay.
    /// </summary>
    float fadeTime = 0.2f;
    float fadeInDelay = 0.1f;

    public void Init()
    {
        // Repositions all four parts for the current screen.
        bg.gameObject.GetComponent<RelativeScreenPosition>().UpdatePosition();
		positionText.GetComponent<RelativeScreenPosition>().UpdatePosition();
		userText.GetComponent<RelativeScreenPosition>().UpdatePosition();
		scoreText.GetComponent<RelativeScreenPosition>().UpdatePosition();
    }

	public void ChangeItem(LeaderboardItemInfo item, float delay)
	{
        // Ignores new entries while a change is still in progress.
        if(nextItem != null)
        {
            return;
        }
        nextItem = item;
        FadeOut(delay);
	}

    void FadeOut(float delay)
    {
        // Cancels any tween running on this object so two fades never drive the alpha at once.
        iTween.Stop(this.gameObject);
        // iTween calls OnUpdateAlpha and OnFadeOutCompleted by name, so renaming those methods
        // breaks the fade.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0f,
                                                    "onupdatetarget", this.gameObject, "onupdate", "OnUpdateAlpha",
                                                    "oncompletetarget", this.gameObject, "oncomplete", "OnFadeOutCompleted",
                                                    "time", fadeTime,
                                                    "delay", delay,
                                                    "easetype", iTween.EaseType.linear
                                                    ));
    }

    void FadeIn(float delay)
    {
        iTween.Stop(this.gameObject);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f,
                                                    "onupdatetarget", this.gameObject, "onupdate", "OnUpdateAlpha",
                                                    "time", fadeTime,
                                                    "delay", fadeInDelay + delay,
                                                    "easetype", iTween.EaseType.linear
                                                    ));
    }

    void OnUpdateAlpha(float value)
    {
		SetTextAlpha(positionText.textMesh, value);
		SetTextAlpha(userText.textMesh, value);
		SetTextAlpha(scoreText.textMesh, value);
    }
    
	void SetTextAlpha(TMPro.TextMeshPro textMesh, float alpha)
	{
		// Color is a struct, so it is copied, changed and assigned back.
		Color c = textMesh.color;
		c.a = alpha;
		textMesh.color = c;
	}

    void OnFadeOutCompleted()
    {
        if(nextItem == null)
        {
            return;
        }

        SetInfo(nextItem);

		FadeIn(0);
		nextItem = null;
    }

	void SetInfo(LeaderboardItemInfo item)
	{
		positionText.SetText(item.Position.ToString());
		userText.SetText(item.User.ToString());
		scoreText.SetText(item.Score.ToString());
	}

	public void Show(LeaderboardItemInfo item, bool showBg, float delay)        
	{		
		SetInfo(item);

		bg.gameObject.SetActive(showBg);
		positionText.gameObject.SetActive(true);
		userText.gameObject.SetActive(true);
		scoreText.gameObject.SetActive(true);

		// Sets alpha to 0 first so the texts don't appear at full opacity during the fade-in
		// delay.
		OnUpdateAlpha(0f);
		FadeIn(delay);
	}

	public void Hide()
	{
		bg.gameObject.SetActive(false);
		positionText.gameObject.SetActive(false);
		userText.gameObject.SetActive(false);
		scoreText.gameObject.SetActive(false);
	}

}
