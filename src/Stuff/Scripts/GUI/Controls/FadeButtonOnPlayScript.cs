/*
 * Dims a Button2 while the game is in PLAYING state outside the tutorial and restores its colors
 * otherwise. Awake snapshots the background tint, icon color and text color; FadeOut writes them
 * back with lowered alpha, and FadeIn writes the snapshots back unchanged.
 */
using UnityEngine;

public class FadeButtonOnPlayScript : MonoBehaviour {

	public float fadeTo = 0.2f;
	private bool fadeOut;
	
	private Button2 button;
	private MeshRenderer bgRenderer;
	private Color bgColor;
	private Color textColor;
	private Color imgColor;
	private GameStateInfo gameStateInfo;
    private SpriteRenderer imgRenderer;

	private void Awake () 
	{
		button = gameObject.GetComponent<Button2>();
        // Requires a Button2 on this GameObject whose buttonBg has a MeshRenderer with a material
        // exposing _TintColor.
        bgRenderer = button.buttonBg.GetComponent<MeshRenderer>();
        bgColor = bgRenderer.material.GetColor("_TintColor");

        //icon
        if (button.buttonImg != null)
        {
            imgRenderer = button.buttonImg.GetComponent<SpriteRenderer>();
            imgColor = imgRenderer.color;
        }

        if (button.textMesh != null) //button.textMesh.color has NO precedence in front of button.textMesh.colorGradientPreset
            textColor = button.textMesh.color;
	}
	
	private bool IsPlaying()
	{
        if (gameStateInfo == null)
                gameStateInfo = GameStateManager.Instance.GetGameInfo();
            return gameStateInfo.CurrentState == GameStateType.PLAYING && !gameStateInfo.PlayingTutorial;  //tutorial is a special case where no fade out/in is desired
	}
	
	private void Update () 
	{

        if (gameStateInfo == null)
            gameStateInfo = GameStateManager.Instance.GetGameInfo();

        // Outside PLAYING there is only work while faded out, so the restore runs once and later
        // frames return here.
        if (gameStateInfo.CurrentState != GameStateType.PLAYING && !fadeOut) return;

		if(IsPlaying()) FadeOut();
		if(!IsPlaying()) FadeIn();
	}
	
	private void FadeOut()
	{
		fadeOut = true;		
		// The background alpha is a quarter of the text and icon alpha: with fadeTo 0.2 it becomes
		// 0.05.
		bgRenderer.material.SetColor("_TintColor", new Color(bgColor.r, bgColor.g, bgColor.b, fadeTo*0.25f));
		
		if(button.textMesh!=null)       
			button.textMesh.color = new Color(textColor.r, textColor.g, textColor.b, fadeTo);

        if (imgRenderer != null)
            imgRenderer.color = new Color(imgColor.r, imgColor.g, imgColor.b, fadeTo);
	}

	private void FadeIn()
	{
		fadeOut = false;
		bgRenderer.material.SetColor("_TintColor", bgColor);

		if(button.textMesh!=null)
            button.textMesh.color = textColor;

        if (imgRenderer != null)
            imgRenderer.color = imgColor;
	}
	
	
}
