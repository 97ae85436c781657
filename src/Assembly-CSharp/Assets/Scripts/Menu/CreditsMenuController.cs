/*
 * Credits screen: ShowContent turns on the content and, after 0.2 s, shows the back button and
 * enables input. The back button, Escape or Return then sends OnButtonBackPressed to the callback.
 * Hide turns off the content, the button and input.
 */
using UnityEngine;
using System.Collections;

public class CreditsMenuController : MenuController {
		
	public Button backButton;
	public Transform content;
	public GUIText thanksText;

	public IMainMenuCallback callback;
	
	public override void Init () {
		base.Init();
	}
	
	public override void ShowContent () {
		content.gameObject.SetActive(true);
		StartCoroutine(ShowButtons());
	}
	
	private IEnumerator ShowButtons () {
		
		// Clears presses left from before input is enabled.
		ReleaseButtons();
		
		yield return new WaitForSeconds(0.2f);
		
		backButton.Show();
		allowInput = true;

		visible = true;
	}
	
	public override void Hide () {
		
		base.Hide();
		
		content.gameObject.SetActive(false);
		backButton.Hide();
		allowInput = false;
	}
	
	public override void Update () {
		
		if (!visible || !allowInput) return;
		
		if (backButton.pressed || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)) {
			if (callback != null) callback.OnButtonBackPressed();
		}

		// Clears the press so it acts only once.
		ReleaseButtons();
	}
	
	public override void ReleaseButtons () {
		base.ReleaseButtons();
		
		backButton.pressed = false;
	}	
}
