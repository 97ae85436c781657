/*
 * Drives camera-wide effects: a full-screen hit flash run by a FadeInOutScript on the same object,
 * orthographic zoom tweens through iTween, and hiding the renderers of "CameraEffect"-tagged
 * objects while the game is paused. Awake caches the camera and fade component, subscribes to
 * pause changes and records the starting size that ResetZoom goes back to. Flash overrides the
 * fade settings, starts HitAnimation, then puts the previous settings back.
 */
using UnityEngine;

public class CameraBaseController : MonoBehaviour {
	
	protected FadeInOutScript hitEffectController;
	public Camera cam;
	private GameObject[] effectObjects;
	private float defaultCameraSize = 50;

	protected virtual void Awake () {
		cam = GetComponent<Camera>();
		hitEffectController = GetComponent<FadeInOutScript>();
		if (hitEffectController != null){
			hitEffectController.SetAlpha(0);
			// Deactivates the effect's target when the fade-out ends, so it is active only while a
			// hit plays.
			hitEffectController.OnFadeOutCompleted += OnHitAnimationCompleted;
		}
		TimeController.Instance.onPauseChange += HandlePauseChange;
		// Read from the camera itself, so the size set in the scene replaces the field's default
		// of 50 as the reset value.
		defaultCameraSize = cam.orthographicSize;
	}

	private void OnHitAnimationCompleted(){
		hitEffectController.target.SetActive(false);
	}
	
	public virtual void HitAnimation () {
		HitAnimation(0.4f, iTween.EaseType.linear);
	}

	public virtual void HitAnimation (float t, iTween.EaseType easeType) {
		if (hitEffectController != null){
			hitEffectController.target.SetActive(true);
			hitEffectController.time = t;
			hitEffectController.easeType = easeType;
			hitEffectController.FadeOut(false);
		}
	}

	public virtual void Flash (float alpha = 0.3f, float fadeInTime = 0.5f){
		Flash(Color.white, alpha, fadeInTime);
	}

	public virtual void Flash (Color color, float alpha = 0.3f, float fadeInTime = 0.5f){
		// Saves the current start alpha and fade-in time so they are restored once HitAnimation
		// has been started with the overrides.
		float alphaAux = hitEffectController.fadeOutFrom;
		float fadeInTimeAux = hitEffectController.fadeInTime;
		hitEffectController.fadeOutFrom = alpha;
		hitEffectController.fadeInTime = fadeInTime;
		hitEffectController.SetTint(color);
		HitAnimation();
		hitEffectController.fadeOutFrom = alphaAux;
		hitEffectController.fadeInTime = fadeInTimeAux;
	}
	
	private void HandlePauseChange(bool paused){
		EnableEffects(!paused);
	}
	
	private void EnableEffects(bool enable){
		// The tagged objects are searched for once and cached; the search repeats only while the
		// cache is empty.
		if (effectObjects == null || effectObjects.Length <= 0){
			effectObjects = GameObject.FindGameObjectsWithTag("CameraEffect");
		}
		foreach (GameObject obj in effectObjects){
			obj.GetComponent<MeshRenderer>().enabled = enable;
		}
	}
	
	public void ResetZoom(){
		cam.orthographicSize = defaultCameraSize;
	}
	
	public void ZoomAnimation(float camSize, float time, float delay){
		// Stopping the named tween first keeps two zooms from writing the size at once; the new
		// tween starts from the current size, even mid-zoom.
		iTween.StopByName(cam.gameObject, "ZoomAnimation");
		iTween.ValueTo(cam.gameObject, iTween.Hash("name", "ZoomAnimation", "from", cam.orthographicSize, "to", camSize, "time", time, 
			"easetype", iTween.EaseType.linear, "delay", delay, "onupdate", "OnUpdateCameraSize", "onupdatetarget", gameObject));
	}
	
	private void OnUpdateCameraSize(float val){
		cam.orthographicSize = val;
	}
}
