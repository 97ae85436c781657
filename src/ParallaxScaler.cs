/*
 * Scales each element and sets its world z from its vertical position, clamped into [minY, maxY].
 * The lower the element, the closer its scale is to maxScale. Start fills in defaults first: the
 * object's own transform when no elements are set, a Y range clamped to 0..1 in viewport mode, and
 * the main camera when none is assigned.
 */
using UnityEngine;

public class ParallaxScaler : MonoBehaviour {

	public float maxScale = 1.0f;
	public float minScale;
	public float maxY = 1.0f;
	public float minY;
	public float maxZ;
	public float minZ = 8.0f;
    public Transform[] elements;
    public bool relativeToViewport = false;
    public Camera cam = null;
	// Use this for initialization
	void Start () {	
        // With no elements assigned, the component drives its own transform.
        if(this.elements == null || this.elements.Length <= 0)
        {
            this.elements = new Transform[1];
            this.elements[0] = this.transform;
        }

        if (this.relativeToViewport)
        {
            // Viewport y runs from 0 at the bottom to 1 at the top, so the range is clamped into
            // that interval.
            if (this.minY < 0)
            {
                this.minY = 0;
            }

            if (this.maxY > 1)
            {
                this.maxY = 1;
            }
        }

        if(cam == null)
        {
            cam = Camera.main;
        }
	}

    private float tempY;
    private Vector3 temp;
    private float tempZ;
    private Vector3 tempPos;

	// Update is called once per frame
	void Update () 
	{
        foreach (Transform t in this.elements)
        {
            // The input is the local y by default; in viewport mode it is replaced by the viewport
            // y of the world position.
            this.tempY = t.transform.localPosition.y;         

            if (this.relativeToViewport)
            {
                Vector3 viewportPosition = cam.WorldToViewportPoint(t.transform.position);
                this.tempY = viewportPosition.y;
            }

            if (this.tempY > this.maxY)
            {
                this.tempY = this.maxY;
            }

            if (this.tempY < this.minY)
            {
                this.tempY = this.minY;
            }

            this.temp = t.transform.localScale;
            // Linear blend where minY gives maxScale and maxY gives minScale; with scales 0..1,
            // range 0..1 and y 0.25 the result is 0.75, and the same value is used on all three
            // axes.
            this.temp.x = (this.minScale * (tempY - this.minY) + this.maxScale * (this.maxY - tempY)) / (this.maxY - this.minY);

            this.temp.y = this.temp.x;
            this.temp.z = this.temp.x;

            this.tempPos = t.transform.position;
            if (this.relativeToViewport)
            {
                // Viewport mode maps minY to maxZ and maxY to minZ, the reverse of the
                // local-position branch below.
                this.tempPos.z = (this.minZ * (tempY - this.minY) + this.maxZ * (this.maxY - tempY)) / (this.maxY - this.minY);
            }
            else
            {
                this.tempPos.z = ((this.maxZ * (tempY - this.minY) + this.minZ * (this.maxY - tempY)) / (this.maxY - this.minY));
            }

            t.transform.localScale = this.temp;
            t.transform.position = this.tempPos;
        }
	}
}
