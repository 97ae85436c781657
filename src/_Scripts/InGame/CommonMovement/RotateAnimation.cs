/*
 * Rotates this GameObject with iTween through a repeating chain of up to three added rotations
 * about axis, optionally preceded once by initialAngle. StartAnim starts the chain, and each
 * step's oncomplete callback starts the next: first angle, then second, then third, then StartAnim
 * again after loopdelay. Every tween is named "RotateAnim", so StartAnim, StopAnim and
 * RotateToZero cancel whatever step is running. A zero angle skips its step by calling the next
 * callback directly.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour {
    
    /* *****************************************************
     * This script accept up to 3 rotation animations
     * The animation loops infinily
     * ***************************************************** */
    public Transform obj;
    public float speed = 10;
    public Vector3 axis = new Vector3(0,0,1);

    public float initialAngle = 0.0f;
    private bool firstAnimation = true;

    public float firstAngle = -90.0f;
    public float secondAngle = 90.0f;
    public float thirdAngle = 0.0f;
    
    public float startdelay;
    public float loopdelay;
    public float interdelay = 0;
	
	public bool randomDirection = false;
	public bool randomDelays = false;
	public float delayProb = 0.4f;
        
    public bool autostart = false;
    
    private float paramDelay = 0;
    private int sign = 1;

	private iTween.EaseType easeType = iTween.EaseType.easeInOutSine;

	// Use this for initialization
	void Start () {
        if (autostart) StartAnim(startdelay);
	}
	
	// Update is called once per frame
	void Update () {
	}
    
    public void StartAnim()
    {
        StartAnim(startdelay);
    }
    
    /// <summary>
    /// With randomDelays on, the delay is kept only when Random.value is at most delayProb and is
    /// otherwise dropped to zero; with delayProb 0.4 roughly four calls in ten keep it.
    /// </summary>
    private float Delay(float delay)
    {
		if (randomDelays)
		{
			float a = UnityEngine.Random.value;
			if (a > delayProb)
			{
				return 0.0f;
			}
		}
    	
    	return delay;
    }
    
    public void StartAnim(float delay)
    {
        iTween.StopByName(gameObject, "RotateAnim");
        
		if (randomDirection)
		{
			// The sign is drawn again on every loop, because ThirdAngleCompleted restarts through
			// StartAnim; with sign -1, firstAngle -90 about (0,0,1) becomes an amount of (0,0,90).
			if (UnityEngine.Random.value > 0.5f) sign = 1;
			else sign = -1;
		}
		
        // initialAngle is applied only on the first StartAnim call; loop restarts and later calls
        // go straight to the first angle.
        if (firstAnimation && initialAngle != 0)
        {
			paramDelay = delay;

        	iTween.RotateAdd(gameObject, iTween.Hash("name", "RotateAnim", "amount", initialAngle*axis*sign, "x", axis.x, "y", axis.y, "z", axis.z, "speed", speed, "easetype", easeType, "delay", Delay(delay), "oncomplete", "StartFirstAngle", "oncompletetarget", gameObject));
        }
        else
        {
			paramDelay = delay;
        	
			StartFirstAngle();
        }
                
        firstAnimation = false;
    }
    
    private void StartFirstAngle()
    {
    	if (firstAngle == 0)
    	{
    		FirstAngleCompleted();
    		return;
    	}
    	
        // iTween calls the oncomplete methods by name on gameObject, so renaming these callbacks
        // breaks the chain.
        iTween.RotateAdd(gameObject, iTween.Hash("name", "RotateAnim", "amount", firstAngle*axis*sign, "x", axis.x, "y", axis.y, "z", axis.z, "speed", speed, "easetype", easeType, "delay", Delay(paramDelay), "oncomplete", "FirstAngleCompleted", "oncompletetarget", gameObject));
    }
    
    private void FirstAngleCompleted()
    {
    	if (secondAngle == 0)
    	{
    		SecondAngleCompleted();
    		return;
    	}
 
        iTween.RotateAdd(gameObject, iTween.Hash("name", "RotateAnim", "amount", secondAngle*axis*sign, "speed", speed, "easetype", easeType, "delay", Delay(interdelay), "oncomplete", "SecondAngleCompleted", "oncompletetarget", gameObject));
    }
    
    private void SecondAngleCompleted()
    {
    	if (thirdAngle == 0)
    	{
    		ThirdAngleCompleted();
    		return;
    	}
 
        iTween.RotateAdd(gameObject, iTween.Hash("name", "RotateAnim", "amount", thirdAngle*axis*sign, "speed", speed, "easetype", easeType, "delay", Delay(interdelay), "oncomplete", "ThirdAngleCompleted", "oncompletetarget", gameObject));        
    }
    
    private void ThirdAngleCompleted()
    {
        // When all three angles are zero the chain ends here, since restarting would recurse with
        // no tween in between.
        if (firstAngle != 0 || secondAngle != 0 || thirdAngle != 0) StartAnim(loopdelay);
    }
    
    public void StopAnim()
    {
        iTween.StopByName(gameObject, "RotateAnim");
    }
    
    public void RotateToZero()
    {
        StopAnim();
        // No oncomplete is set, so the loop stays stopped after reaching zero rotation.
        iTween.RotateTo(gameObject, iTween.Hash("name", "RotateAnim", "rotation", Vector3.zero, "x", axis.x, "y", axis.y, "z", axis.z, "speed", speed, "easetype", easeType, "delay", 0));
    }
}
