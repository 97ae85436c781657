/*
 * Spins the object continuously around axis at rotationSpeed degrees per second of TimeController
 * time, in world or local space. Start can first turn it toward the main camera and then add a
 * random angle.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    

    public Vector3 axis = new Vector3(0, 0, 1);
    public float rotationSpeed = 60;       
    public bool localRotation = false;
    public bool faceToCamera = false;
    public bool randomInitialRotation = false;
	
	// Use this for initialization
	void Start () {
        if (this.faceToCamera)
        {
            this.transform.LookAt(UnityEngine.Camera.main.transform);
        }
        if (this.randomInitialRotation)
        {
            RotateByAngle(Random.value * 360);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if(this.rotationSpeed != 0)
        {
            float d = TimeController.Instance.DeltaTime * this.rotationSpeed;
            RotateByAngle(d);
        }
	}

    private void RotateByAngle(float angle)
    {
        if (!this.localRotation)
        {
            // The Euler angles are the axis components times the angle; axis (0,0,1) at speed 60
            // turns 60 degrees about z per second.
            this.transform.Rotate(this.axis.x * angle, this.axis.y * angle, this.axis.z * angle, Space.World);
        }
        else
        {
            // Space.Self rotates about the object's own axes.
            this.transform.Rotate(new Vector3(this.axis.x * angle, this.axis.y * angle, this.axis.z * angle), Space.Self);
        }
    }
}
