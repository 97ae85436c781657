/*
 * Toggle button that shows spriteOn or spriteOff on spriteRenderer according to its on flag,
 * flipping it after each base click and letting code set it through SetState or ToggleState.
 */
using UnityEngine;

public class ButtonOnOff : Button {
	
	public bool on = true;
	public Sprite spriteOn;
	public Sprite spriteOff;
	public SpriteRenderer spriteRenderer;

	protected override void Awake ()
	{
		base.Awake();
		
		UpdateMaterial();
	}
	
	public override void Update ()
	{
		base.Update();

	}
	
	protected override void OnClick ()
	{
		base.OnClick();
		
		// The flag flips after every OnClick call, whatever the base did with the click.
		on = !on;
		UpdateMaterial();
	}
	
	private void UpdateMaterial()
	{
        if (spriteRenderer == null)
            return;
		
		if(on)
        {
            spriteRenderer.sprite = spriteOn;
        }
        else {
            spriteRenderer.sprite = spriteOff;
        }
	}
	
	public override void Show ()
	{
		base.Show();
	}
	
	public override void Hide ()
	{
		base.Hide();
	}

	public void	SetState(bool isOn)
	{
		on = isOn;
		UpdateMaterial();
	}

	public void ToggleState()
	{
		SetState(!on);
	}
	

}
