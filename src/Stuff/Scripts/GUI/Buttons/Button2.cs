/*
 * Button variant whose show and hide animations run through one AnimController and whose label is
 * a TextMeshPro. Clicks reported by a ButtonCollider are passed on to the base click handling.
 */
using UnityEngine;

//new buttons using #TEXTMESH pro and anims#
public class Button2 : ButtonBase {
	
	public AnimController animController;
	public TMPro.TextMeshPro textMesh;

    public ButtonCollider buttonCollider;

    protected override void Awake()
    {
        base.Awake();


        // Subscribing here requires buttonCollider to be assigned before Awake runs, otherwise
        // this line throws a NullReferenceException.
        buttonCollider.OnButtonClick += HandleOnClick;
    }

    private void HandleOnClick()
    {
        if (!this.isEnabled) //a button can be disabled but still rendered (see dream coins screen free sockets)
            return;

        base.OnClick();
    }

    /// <summary>
    /// Unlike the base Hide, the GameObject, lockImg and buttonImg stay active; only the exit
    /// animation, lockHelp and EventHide are handled.
    /// </summary>
    public override void Hide (float delay)
	{
		if(!visible) 
			 return;

		visible = false;
		HideButton(delay);
		
		if(lockHelp != null)
			lockHelp.Hide();	
		
		OnHide();
	}
	
	public override void HideButton (float delay)
	{
		if(animController == null) return;
		
		switch(animationType)
		{
			case MsgAnimation.RightToMiddle: 
				animController.AnimateMessage(MsgAnimation.MiddleToRight, delay);
				break;
			case MsgAnimation.LeftToRight:
			case MsgAnimation.LeftToMiddle:
				animController.AnimateMessage(MsgAnimation.MiddleToLeft, delay);
				break;
		}
	}
	
	protected override float ShowButton ()
	{
		if(animController == null) return 0;
		
		float time = 0;
		switch(animationType)
		{
			case MsgAnimation.RightToMiddle: 
				time = animController.AnimateMessage(MsgAnimation.RightToMiddle);
				break;
			case MsgAnimation.LeftToRight:
			case MsgAnimation.LeftToMiddle:
				time = animController.AnimateMessage(MsgAnimation.LeftToMiddle);
				break;
		}
		
		return time;
	}

	public override void SetText(string text)
	{
		textMesh.text = text;
	}
}
