/*
 * Moves the object back and forth along direction between +maxMovement and -maxMovement, at speed
 * per second, in LateUpdate. A start delay keeps it stopped until the delay runs out. Viewport
 * mode converts speed and range from viewport units to world lengths once in Start. useRealtime
 * switches to real delta time and keeps it moving while paused.
 */
using UnityEngine;

public class FloatingMov : MonoBehaviour {
    
    public float maxMovement = 0.2f;
    public Vector3 direction = new Vector3(0, 1, 0);
    public float speed = 1;
    public bool stopped = false;
    public float delay = 0;   
    private float currentDelay;   
    private float currentMovement = 0;
    private bool up = true;
    public bool relativeToViewport = false;
    public Camera cam = null;
    public bool useRealtime = false;

	// Use this for initialization
	void Start () {
        currentDelay = this.delay;
        // A positive delay starts the object stopped; the countdown in LateUpdate clears stopped
        // when it ends.
        if(this.delay > 0)
        {
            this.stopped = true;
        }

        if(relativeToViewport)
        {
            if(this.cam == null)
            {
                cam = Camera.main;
            }
            Vector3 start = this.cam.ViewportToWorldPoint(Vector3.zero);
            // Viewport offsets become world distances by subtracting the world point of the
            // viewport origin.
            this.speed = (this.cam.ViewportToWorldPoint(this.direction * this.speed) - start).magnitude;
            this.maxMovement = (this.cam.ViewportToWorldPoint(this.direction * this.maxMovement) - start).magnitude;
        }
    }

    void LateUpdate()
    {
        if(TimeController.Instance.Paused && !this.useRealtime)
        {
            return;
        }

        float deltaTime = TimeController.Instance.DeltaTime;

        if (this.useRealtime)
        {
            deltaTime = TimeController.Instance.RealDeltaTime;
        }

        // The countdown runs only while stopped, and afterwards currentDelay stays 0, so a later
        // manual stop is not undone.
        if (this.stopped && this.currentDelay > 0) 
        {
            this.currentDelay -= deltaTime;
            if(this.currentDelay <= 0)
            {
                this.currentDelay = 0;
                this.stopped = false;
            }
        }

        if(this.stopped)
        {
            return;
        }
        float currentStep = this.speed * deltaTime;

        if (up) 
        {
            
            // The last step is clamped to land exactly on the limit before reversing; with max
            // 0.2, movement 0.15 and step 0.1, the step becomes 0.05.
            if (currentStep + currentMovement >= Mathf.Abs(maxMovement)) 
            {
                currentStep = Mathf.Abs(maxMovement) - currentMovement;
                up = false;
            }

            currentMovement += currentStep;
            transform.position += direction * currentStep;
        } 
        else 
        {
            if (currentMovement - currentStep  <= -1f * Mathf.Abs(maxMovement) ) 
            {
                // Mirror of the upper clamp: the step is the distance down to -maxMovement.
                currentStep = Mathf.Abs(maxMovement) + currentMovement;
                up = true;
            }

            currentMovement -= currentStep;
            // The displacement is scaled by the direction's length, since direction is not
            // normalized.
            transform.position += direction * currentStep * -1;
        }
    }
}
