/*
 * Continue offer after a loss: shows the next skin above its shadow, then a paid continue button
 * if affordable, a video button if a video ad exists, and a no button. Button centers are reset to
 * their scene values each time, and a lone paid or video button is moved to the screen's middle.
 * With neither option the menu reports back at once. Update maps yes or C to OnButton1Pressed,
 * video or Return to OnButton2Pressed, no or Escape to OnButtonBackPressed.
 */
using UnityEngine;
using System.Collections;

public class ContinueMenuController : MenuController {
		
	public Button2 yesButton;
	public Button2 videoButton;
	public ButtonBase noButton;

	public IMainMenuCallback callback;
	public Transform images;

	private Camera cam;
	public SpriteRenderer skinRender;
	public Transform skinShadow;

	/// <summary>
	/// Defaults replaced in Awake by the centers set in the scene.
	/// </summary>
	private float yesButtonCenterX = 0.41f;
	private float videoButtonCenterX = 0.6f;

	private void Awake(){
		yesButtonCenterX = yesButton.animController.center_x;
		videoButtonCenterX = videoButton.animController.center_x;
	}

	public override void Init () {
		base.Init();
		// ShowButtons uses this camera, so Init must run before ShowContent.
		cam = MenusController.Instance.menuCamera.cam;
		if (images != null) images.gameObject.SetActive(false);
	}
	
	public override void ShowContent () {
		if (images != null) images.gameObject.SetActive(true);

		if (skinRender != null){
			Skin skin = SkinsManager.Instance.GetNextSkin();
			skinRender.sprite = skin.GetSprite();

			Vector3 pos = skin.positionOffset;
			// y is minus half the sprite height, e.g. height 2 gives -1; the shadow uses the same
			// y with x 0 so it stays centered.
			pos.y = - skinRender.bounds.size.y / 2f;

			skinRender.transform.localPosition = pos;
			pos.x = 0;
			skinShadow.transform.localPosition = pos;
		}

		StartCoroutine(ShowButtons());
	}
	
	private IEnumerator ShowButtons () {
		
		ReleaseButtons();
		
		// Restores the centers so centering from an earlier show does not carry over.
		yesButton.animController.center_x = yesButtonCenterX;
		videoButton.animController.center_x =  videoButtonCenterX;

		bool existsVideo = VideoAdsController.Instance.ExistsVideoAvailable();
		bool canBuyContinue = GameStateManager.Instance.CanBuyContinue();
		
		if (canBuyContinue) {
			if (!existsVideo){
				// Viewport x 0.5 is the menu camera's horizontal middle, turned into a world x.
				yesButton.animController.center_x = cam.ViewportToWorldPoint(new Vector3(0.5f, 0)).x;
			}
			yesButton.SetText(GameStateManager.Instance.GetContinueCost().ToString());
			yesButton.SetLocked(!canBuyContinue);
			yesButton.Show();
			
			yield return new WaitForSeconds(0.1f);
		}else{
			videoButton.animController.center_x = cam.ViewportToWorldPoint(new Vector3(0.5f, 0)).x;
		}
		
		if (existsVideo){
			videoButton.Show();
			yield return new WaitForSeconds(0.1f);
		}
		
		noButton.Show();
		allowInput = true;

		// With no paid and no video option the player cannot continue, so back is sent right after
		// the no button shows.
		if (!canBuyContinue && !existsVideo && callback != null){
			callback.OnButtonBackPressed();
		}
	}
	
	public void HideButtons () {
		yesButton.Hide();
		videoButton.Hide();
		noButton.Hide();
		allowInput = false;
	}
	
	public override void Hide () {
		base.Hide();
		HideButtons();
		if (images != null) images.gameObject.SetActive(false);
	}
	
	public override void Update () {
		
		if (!visible || !allowInput) return;
		
		if (!yesButton.IsLocked()){
			if (yesButton.pressed || Input.GetKeyDown(KeyCode.C)) {
				if (callback != null) callback.OnButton1Pressed();
			}
		}
		
		if (videoButton.pressed || Input.GetKeyDown(KeyCode.Return)) {
			if (callback != null) callback.OnButton2Pressed();
		}
		
		if (noButton.pressed || Input.GetKeyDown(KeyCode.Escape)) {
			if (callback != null) callback.OnButtonBackPressed();
		}
		
		ReleaseButtons();
	}
	
	public override void ReleaseButtons () {
		base.ReleaseButtons();
		
		yesButton.pressed = false;
		videoButton.pressed = false;
		noButton.pressed = false;
	}	
}
