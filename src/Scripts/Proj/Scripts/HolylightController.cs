/*
 * Beam of light that follows a target and destroys itself after fading out. Init must run before
 * any FadeOut, because it finds the fade and follow components that the later calls use. FadeOut
 * applies the time, subscribes to completion and starts the fade. On completion the light
 * unsubscribes and destroys its object, and OnDestroy raises OnDestroyHolylight.
 */
using UnityEngine;
using System.Collections;

public class HolylightController : MonoBehaviour {

    public delegate void HolylightHandler();
    public event HolylightHandler OnDestroyHolylight;


    FadeInOutScript fadeInOutScript;
    RelativeToObjectPosition relativeToObjPosition;

    public Transform lightTransform;

    public float width = 0.075f;

    public void Init(Transform target)
    {
        fadeInOutScript = GetComponentInChildren<FadeInOutScript>();
        relativeToObjPosition = GetComponentInChildren<RelativeToObjectPosition>();
        relativeToObjPosition.reference = target;

        Camera c = Camera.main;
        float aspect = (float)Screen.width / (float)Screen.height;

        // The beam spans the screen: y = 2 × orthographicSize × aspect and x = the same value ×
        // width. For example, size 5, aspect 1.78 and width 0.075 give y ≈ 17.8 and x ≈ 1.33.
        lightTransform.localScale = Vector3.up * 2 * c.orthographicSize * aspect + Vector3.right * 2 * c.orthographicSize * width * aspect + Vector3.forward * 1;
    }

    public void FadeOut(float time, float delay)
    {
        // A zero or negative delay fades immediately.
        if (delay > 0)
        {
            StartCoroutine(FadeOutDelayed(time, delay));
        }
        else
        {
            FadeOut(time);
        }
    }

    IEnumerator FadeOutDelayed(float time, float delay)
    {
        yield return new WaitForSeconds(delay);
        FadeOut(time);
    }

    public void FadeOut(float time, bool enqueue = false)
    {
        fadeInOutScript.time = time;
        fadeInOutScript.OnFadeOutCompleted += FadeOutCompleted;
        fadeInOutScript.FadeOut(enqueue);
    }

    void FadeOutCompleted() {
        // The checks let the completion run safely if the components or this object are already
        // gone.
        if (fadeInOutScript != null)
        {
            fadeInOutScript.OnFadeOutCompleted -= FadeOutCompleted;
            fadeInOutScript.Stop();
        }
        if (this != null && gameObject != null)
        {
            Destroy(gameObject);
        }

    }

    void OnDestroy()
    {
        if (OnDestroyHolylight != null)
        {
            OnDestroyHolylight();
        }
    }

}
