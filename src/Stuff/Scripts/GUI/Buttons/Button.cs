using UnityEngine;

/// <summary>
/// Button whose label is driven by up to two AnimController instances; the label can be pushed
/// sideways while the lock icon shows.
/// </summary>
public class Button : ButtonBase {
	
	public AnimController textAnim;
	public AnimController textAnim2;
    private float defaulTextAnimCenterX; //for TextMeshAnimController
    public bool moveTextWithLock = true;
    public float lockImgWidth = -1; //this is needed in some menus with different screen ratios (dropbox button in first mission screen)

	public override void Init ()
	{
		base.Init();

		if(textAnim == null)
			textAnim = GetComponent<TextAnimController>(); //if no anim inspector configured we use one in the same gameobject in case there's one.

        if (textAnim != null)
        {
            // Captured once at Init so SetLocked always offsets from the unlocked position instead
            // of piling offsets on top of each other.
            defaulTextAnimCenterX = textAnim.center_x;
        }
	}

    public override void SetLocked (bool locked, string lockText)
	{		
		base.SetLocked(locked, lockText);

        if (textAnim != null)
        {
            float height = MenusController.Instance.menuCamera.cam.orthographicSize * 2.0f;
            float ratio = ((float)Screen.width / (float)Screen.height);
            // Example: orthographicSize 5 gives height 10; at 1920x1080 the ratio is about 1.78,
            // so the offset is 10 * 0.05 * 1.78 ≈ 0.89 world units. A positive lockImgWidth
            // overrides this.
            float imgWidth = lockImgWidth > 0 ? lockImgWidth : height * 0.05f * ratio;

            // The text shifts only when locked, a lock image exists and moveTextWithLock is set;
            // in every other case it goes back to the stored centre.
            textAnim.center_x = locked && lockImg != null && moveTextWithLock ? defaulTextAnimCenterX + imgWidth : defaulTextAnimCenterX;
        }
	}

    public override void HideButton(float delay)
	{
		HideTextAnim(textAnim, delay);
		HideTextAnim(textAnim2, delay);
	}

    protected override float ShowButton()
	{
		float time = ShowTextAnim(textAnim, 0); //they should have the same animation time, there's no big deal in taking one or another in case they have different ones.
		// Max makes the returned wait cover the slower of the two animations; a null anim
		// contributes 0.
		time = Mathf.Max(time, ShowTextAnim(textAnim2, 0)); 
        return time;
	}

    public override void SetText(string text)
    {
        if (textAnim == null) return;
        // Only TextMeshAnimController labels get new text; any other AnimController type ignores
        // SetText.
        if (textAnim is TextMeshAnimController)
        {
            TextMeshAnimController textMeshAnimController = (TextMeshAnimController)textAnim;
            textMeshAnimController.SetText(text);
        }
    }
}
