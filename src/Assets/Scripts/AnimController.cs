/*
 * Slides obj horizontally between min_x, the center and max_x using iTween moves named "Move" and
 * "Move2", and returns how long the chosen animation takes so callers can schedule what follows.
 * LeftToRight runs in two legs: an eased move to the center, then OnCompleteLtoR1, which iTween
 * calls on this object, starts the second leg to max_x after animMiddleDelay. With slowMotion set,
 * Time.timeScale is eased down to 0.25 and back through a value tween named "SlowMotion", whose
 * update and complete callbacks are the SlowMotion* methods. After a LeftToMiddle move, a
 * coroutine plays every Animation in animOnHalf.
 */
using UnityEngine;
using System.Collections;

public class AnimController : MonoBehaviour 
{

	public GameObject obj;
	public bool slowMotion;
	public bool ignoreTimeScale;
	/// <summary>
	/// Added to center_x only in the two-argument AnimateMessage, so the center can be shifted
	/// without rewriting center_x, which ConvertAnimViewportPositions may already have converted to
	/// world units.
	/// </summary>
	public float center_xOffset;
	public float min_x = -.5f;
	public float center_x = .5f;
	public float max_x = 1.5f;
	public float animStepTime = 0.8f;
	public float animMiddleDelay = 0.3f;
	
	/// <summary>
	/// Played together once, when a LeftToMiddle move is due to reach the center.
	/// </summary>
	public Animation[] animOnHalf;


	private float slowMotionInTime;
	private float slowMotionOutTime;
	private float slowMotionMidTime;
	/// <summary>
	/// Read from Time.timeScale only while it is still zero or below; it then keeps that value, so
	/// a call made while time is already slowed does not take the slowed scale as the one to return
	/// to.
	/// </summary>
	private float slowMotionTimeFrom;
	private float slowMotionTimeTo;

	protected virtual void Awake()
	{
	}
	
	// Use this for initialization
	public virtual void Start () {
		
	}

	// Update is called once per frame
	public virtual void Update () {	
	}

	/// <summary>
	/// Stops both named moves so the object stops where it is; stopping "Move" before it completes
	/// also means OnCompleteLtoR1 never starts the second leg.
	/// </summary>
	public virtual void Hide()
	{
		if (obj != null)
		{
			obj.SetActive(false);
			iTween.StopByName(obj, "Move");
			iTween.StopByName(obj, "Move2");
		}
	}

	public virtual float AnimateMessage(MsgAnimation anim)
	{
		return AnimateMessage(anim, 0);
	}
	
	public virtual float AnimateMessage(MsgAnimation anim, float delay)
	{
		// Uses obj's own transform and the configured positions; the result is the totalTime that
		// the private overload works out.
		return AnimateMessage (anim, delay, obj.transform, min_x, center_x + center_xOffset, max_x, false);
	}
	
	private void SlowMotion(float delay, float totalTime, float middleTime)
	{
		// With animStepTime 0.8 and middleTime 0.8/3 ≈ 0.267, the ramp down takes (0.8 − 0.267)/2
		// ≈ 0.267 s and the ramp back 0.133 s.
		slowMotionInTime = (totalTime-middleTime)/2;
		slowMotionOutTime = middleTime/2;
		slowMotionMidTime = 0;

		//si es o no TimeController la escala de tiempo original no la reseteamos a 1, para que se respeten los cambios de tiempo entre escenas
		//ej. SelectMusic -> Game -> Pause -> Game -> Resume
		if (slowMotionTimeFrom <= 0)
			slowMotionTimeFrom = Time.timeScale;
		
		slowMotionTimeTo = 0.25f;
		
		iTween.ValueTo(gameObject, 
			iTween.Hash( "name","SlowMotion",
			"from",slowMotionTimeFrom,
			"to",slowMotionTimeTo,
			"time",slowMotionInTime,
			"easetype",iTween.EaseType.easeOutQuart,
			"delay", delay+(totalTime/4),
			"onupdate", "SlowMotionUpdate",
			"onupdatetarget", gameObject,
			"oncomplete","SlowMotionComplete",
			"oncompletetarget",gameObject,
		    "ignoretimescale", ignoreTimeScale
			));
	}
	
	/// <summary>
	/// Skips writes while TimeController reports a pause, so the tween does not override the paused
	/// time scale.
	/// </summary>
	private void SlowMotionUpdate(float val)
	{
		if(!TimeController.Instance.Paused)
			Time.timeScale = val;
	}
	
	/// <summary>
	/// Second half of the dip: eases timeScale from 0.25 back to the captured original, reusing the
	/// same tween name and update callback.
	/// </summary>
	private void SlowMotionComplete()
	{
		iTween.ValueTo(gameObject, 
			iTween.Hash( "name","SlowMotion",
			"from",slowMotionTimeTo,
			"to",slowMotionTimeFrom,
			"time",slowMotionOutTime,
			"easetype",iTween.EaseType.easeOutQuart,
			"delay", slowMotionMidTime,
			"onupdate", "SlowMotionUpdate",
			"onupdatetarget", gameObject,
		    "ignoretimescale", ignoreTimeScale
			));
	}
	
	/// <summary>
	/// isSecondary only changes LeftToRight, which becomes one linear move across the whole span.
	/// The public overloads always pass false.
	/// </summary>
	private float AnimateMessage(MsgAnimation anim, float delay, Transform objToAnim, float pMinX, float pCenterX, float pMaxX, bool isSecondary)
	{
		objToAnim.gameObject.SetActive(true);
		float initYpos = objToAnim.position.y;
		float initZpos = objToAnim.position.z;
		
		float totalTime = animStepTime;
		
		float onHalfDelay = totalTime;
		
		// Any move still running is stopped first, so it cannot keep pulling the object after the
		// new start position is set.
		iTween.StopByName(objToAnim.gameObject, "Move");
		iTween.StopByName(objToAnim.gameObject, "Move2");
		
		switch (anim)
		{
		case MsgAnimation.LeftToMiddle:
			objToAnim.position = new Vector3(pMinX, initYpos, initZpos);			
			iTween.MoveTo(objToAnim.gameObject, 
			              iTween.Hash(
							  "name","Move",
				              "position", new Vector3 (pCenterX, initYpos, initZpos),
				              "time", animStepTime,
				              "easetype",iTween.EaseType.easeInOutBack,
							  "delay", delay,
			    			  "ignoretimescale", ignoreTimeScale)
			              );
			break;
		case MsgAnimation.RightToMiddle:
			objToAnim.position = new Vector3(pMaxX, initYpos, initZpos);
			iTween.MoveTo(objToAnim.gameObject, 
			              iTween.Hash(
							  "name","Move",
				              "position", new Vector3 (pCenterX, initYpos, initZpos),
				              "time", animStepTime,
				              "easetype",iTween.EaseType.easeInOutBack,
				              "delay", delay,
							  "ignoretimescale", ignoreTimeScale)
			              );
			break;
		case MsgAnimation.LeftToRight:
			objToAnim.position = new Vector3(pMinX, initYpos, initZpos);			
			// The secondary path covers min to max in one move that lasts as long as both primary
			// legs plus the pause between them.
			if (isSecondary)
			{
				iTween.MoveTo(objToAnim.gameObject, 
				              iTween.Hash(
								  "name","Move",
								  "position", new Vector3 (pMaxX, initYpos, initZpos),
								  "time", animStepTime * 2 + animMiddleDelay,
								  "easetype",iTween.EaseType.linear,
								  "delay", delay,
			    				  "ignoretimescale", ignoreTimeScale)
				              );
			}
			else
			{
				iTween.MoveTo(objToAnim.gameObject, 
				              iTween.Hash(
								  "name","Move",
					              "position", new Vector3 (pCenterX, initYpos, initZpos),
					              "time", animStepTime,
					              "easetype",iTween.EaseType.easeInOutBack,
					              "oncompletetarget", gameObject,
				    			  "oncomplete", "OnCompleteLtoR1",
					              "delay", delay,
								  "ignoretimescale", ignoreTimeScale)
				              );
			}
			// LeftToRight reports animStepTime * 2 + animMiddleDelay, for example 0.8 * 2 + 0.3 =
			// 1.9 s. Every other case keeps animStepTime.
			totalTime = animStepTime * 2 + animMiddleDelay;
		break;
		case MsgAnimation.MiddleToRight:
			objToAnim.position = new Vector3(pCenterX, initYpos, initZpos);			
			iTween.MoveTo(objToAnim.gameObject, 
			              iTween.Hash(
							  "name","Move",
				              "position", new Vector3 (pMaxX, initYpos, initZpos),
				              "time", animStepTime,
				              "easetype",iTween.EaseType.easeInOutBack,
				              "delay", delay,
							  "ignoretimescale", ignoreTimeScale)
			              );
			break;
		case MsgAnimation.MiddleToLeft:
			objToAnim.position = new Vector3(pCenterX, initYpos, initZpos);			
			iTween.MoveTo(objToAnim.gameObject, 
			              iTween.Hash(
							  "name","Move",
				              "position", new Vector3 (pMinX, initYpos, initZpos),
				              "time", animStepTime,
				              "easetype",iTween.EaseType.easeInOutBack,
				              "delay", delay,
							  "ignoretimescale", ignoreTimeScale)
			              );
			break;
		}

		if (slowMotion)
		{
			// The middle third of the total time is what SlowMotion uses to split the time between
			// its two ramps.
			SlowMotion (delay, totalTime, totalTime / 3);
		}
		
		if (!isSecondary && animOnHalf != null && animOnHalf.Length > 0 && anim == MsgAnimation.LeftToMiddle)
		{
			// Fires when the move should reach the center: its delay plus one animStepTime, for
			// example 0 + 0.8 s.
			StartCoroutine(AnimOnHalf(delay + onHalfDelay));
		}

		return totalTime;
	}
	

	private IEnumerator AnimOnHalf(float delay)
	{
		// Waits in real seconds when tweens ignore the time scale, so the wait matches a move that
		// may be running under slow motion.
		if (ignoreTimeScale)
			yield return StartCoroutine(Utils.WaitForRealSeconds(delay));
		else
			yield return new WaitForSeconds(delay);

		if (animOnHalf != null && animOnHalf.Length > 0)
		{
			foreach (Animation a in animOnHalf)
			{
				a.Play();
			}
		}
		
		yield break;
	}
	
	
	public virtual void OnCompleteLtoR1()
	{		
		// Always moves obj to max_x, whatever transform the first leg animated.
		CompleteLtoR1 (obj.transform, max_x);
	}
	 
	private void CompleteLtoR1(Transform objToAnim, float pMaxX)
	{
		// The second leg lasts half a step, 0.4 s with the defaults, and starts after
		// animMiddleDelay. It keeps the object's current y and z.
		iTween.MoveTo(objToAnim.gameObject, 
		              iTween.Hash(
							   "name","Move2",
				               "position", new Vector3 (pMaxX, objToAnim.position.y, objToAnim.position.z),
				               "time", animStepTime / 2,
				               "easetype",iTween.EaseType.easeInBack,
				               "delay", animMiddleDelay,
							   "ignoretimescale", ignoreTimeScale)
			              );
	}
	
	
}
