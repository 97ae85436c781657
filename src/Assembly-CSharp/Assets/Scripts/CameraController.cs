/*
 * Extends the base camera with a lazily found singleton, per-frame following of a target
 * transform, and a screen shake that runs one at a time. The shake runs only when shakeEnabled is
 * set and no shake is active; OnShakeCompleted clears the shaking flag when iTween reports the
 * tween done.
 */
using UnityEngine;
using System.Collections;

public class CameraController : CameraBaseController {

	private static CameraController _instance = null;
	public static CameraController Instance {
		get
		{
			// Finds the MainCamera-tagged object on first access and caches its component.
			if (_instance == null){
				_instance = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
			}
			return _instance;
		}
	}
	
	public Transform followTarget;
	public bool shakeEnabled;
	public Camera staticCamera;
	private bool shaking;
	
	public Camera GetStaticCamera(){
		if (staticCamera == null){
			staticCamera = GameObject.FindGameObjectWithTag("StaticCamera").GetComponent<Camera>();
		}
		return staticCamera;
	}
	
	/// <summary>
	/// Turns shaking on after the given delay in seconds.
	/// </summary>
	private IEnumerator EnableShake(float delay){
		yield return new WaitForSeconds(delay);
		shakeEnabled = true;
	}
	
	void Update () {
		if (followTarget != null){
			Follow(followTarget);
		}
	}

	public void Follow(Transform tf){
		followTarget = tf;
		transform.position = followTarget.position;
	}
		
	public void ShakeCamera(float magnitude) {

		if (shaking || !shakeEnabled) return;
		
		shaking = true;
		// Each axis shakes by 1.5 times the magnitude, e.g. magnitude 2 gives 3 units.
		float amount = 1.5f * magnitude;
		iTween.StopByName(Camera.main.gameObject, "ShakeCam");
		// ignoretimescale lets the shake play even when the time scale is zero.
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash(
			"name","ShakeCam",
			"amount",new Vector3(amount,amount,amount),
			"time",0.5f,
			"oncompletetarget", gameObject,
			"oncomplete","OnShakeCompleted",
			"ignoretimescale",true));
	}

	private void OnShakeCompleted(){
		shaking = false;
	}

}
