using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingsMenuController : MenuController {
	public Button creditsButton;	// Credits button.
	public Button backButton;		// Back button.
	
	public Transform content;		// Content container.
	public IMainMenuCallback callback;	// Callback.

	/// <summary>
	/// Init the instance.
	/// </summary>
	public override void Init(){
		base.Init();

	}
	
	/// <summary>
	/// This method is called only when user change from stage menu to play game
	/// to do some operations like in slider menus that are alwasy visible
	/// </summary>
	public override void ShowContent(){
		content.gameObject.SetActive(true);

		// Input stays off until this coroutine has shown both buttons, about 0.3 seconds later.
		StartCoroutine(ShowButtons());
	}
	
	// Return the buttons.
	private IEnumerator ShowButtons(){
		// we need this otherwise the buttons can act immediatly when the 
		// backbutton is pressed.
		ReleaseButtons();
		yield return new WaitForSeconds(0.2f);
		backButton.Show();
		yield return new WaitForSeconds(0.1f);
		creditsButton.Show();
		// Enabling input only after the buttons are shown keeps the press that opened this menu
		// from acting on it.
		allowInput = true;
		visible = true;
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide(){
		base.Hide();

		//hiden content panel
		content.gameObject.SetActive(false);

		//hide buttons
		backButton.Hide();
		creditsButton.Hide();

		// Stops Update from reading input as soon as the menu hides.
		allowInput = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update(){
		//only if the menu is visible, and allow input (after animations) can read input
		if(!visible || !allowInput) return;

		//back button
		if(backButton.pressed || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)){
			if(callback != null){
				callback.OnButtonBackPressed();
			}
		}

		//credits
		if(creditsButton.pressed){
			if(callback != null){
				callback.OnButton1Pressed();
			}
		}

		// Pressed flags are cleared every frame, so each press is handled once.
		ReleaseButtons();
	}

	/// <summary>
	/// Release user's buttons. Use this before turn on a button, to avoid input overlap.
	/// </summary>
	public override void ReleaseButtons (){
		base.ReleaseButtons();

		backButton.pressed = false;

		creditsButton.pressed = false;
	}
}
