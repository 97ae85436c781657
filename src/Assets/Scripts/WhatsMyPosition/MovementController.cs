/*
 * Moves a set of element transforms freely each frame from the Horizontal and Vertical axes,
 * without the shared base class. DoMovement builds the step vectors, lets Jump cancel the vertical
 * step, clamps them against the offset limits when restrictPosition is set, records them in
 * currentOffset and then moves the elements, while shadows follow only the horizontal step.
 * Turning rotates every element by 180 degrees around y and mirrors the local z of each backward
 * child.
 */
using System.Linq;
using UnityEngine;

public class MovementController : MonoBehaviour
{
	public Transform[] elements;
	public Transform[] shadows;
	public Transform[] backward;

	public Vector3 up = new Vector3 (1, 0, 0);
	public Vector3 forward = new Vector3 (0, 1, 0); 

	public float speed = 35.0f;

	public Vector3 maxPositionOffset;
	public Vector3 minPositionOffset;

	private Vector3 currentOffset;
	protected Vector3 verticalMovement;
	protected Vector3 horizontalMovement;
	protected float horizontalInput = 0f;
	protected float verticalInput = 0f;
	private bool stopped = false;
	private bool movingForward = true;
	public bool restrictPosition = true;
	private float rotationY = 0;

	public bool IsMovingForward {
		get {
			return movingForward;
		}
	}

	[HideInInspector]
	public bool jump = false;
	private bool jumping = false;

	public Vector3 maxPosition;
	public Vector3 minPosition;

	// Use this for initialization
	protected virtual void Start ()
	{
		this.currentOffset = Vector3.zero;
	}

	// Update is called once per frame
	void Update ()
	{
		if (stopped) {
			return;
		}
		DoMovement ();
	}

	protected virtual void DoMovement ()
	{
		SetMovementVectors ();
		// Jump runs after SetMovementVectors so that a jump can zero this frame's vertical step
		// before it is clamped and applied.
		Jump ();
		if (restrictPosition) {
			RestrictMovement ();
		}
		currentOffset += verticalMovement + horizontalMovement;

		rotationY = 0;
		// Positive input while facing forward turns to face backward and negative input turns
		// back; input along the current facing causes no turn.
		if (horizontalInput > 0 && movingForward) {
			rotationY = -180;
			movingForward = false;
		} else if (horizontalInput < 0 && !movingForward) {
			rotationY = 180;
			movingForward = true;
		}

		foreach (Transform child in this.elements) {
			child.position += verticalMovement + horizontalMovement;
			if (rotationY != 0) {
				child.Rotate ( 0, rotationY, 0 );
			}
		}

		if (rotationY != 0) {
			foreach (Transform backwardChild in this.backward) {
				Vector3 tmp = backwardChild.transform.localPosition;
				tmp.z *= -1;
				backwardChild.transform.localPosition = tmp;
			}
		}

		foreach (Transform child in this.shadows) {
			child.position += horizontalMovement;
		}
	}

	public void ToggleDirection ()
	{
		// ToggleDirection always turns to the opposite of the current facing, whatever the input.
		rotationY = movingForward ? -180 : 180;
		movingForward = !movingForward;

		if (rotationY != 0) {
			foreach (Transform child in this.elements) {
				child.Rotate ( 0, rotationY, 0 );
			}
			foreach (Transform backwardChild in this.backward) {
				Vector3 tmp = backwardChild.transform.localPosition;
				tmp.z *= -1;
				backwardChild.transform.localPosition = tmp;
			}
		}
	}


	protected virtual void Jump ()
	{
		// A jump needs the jump flag, a fresh UpArrow press and a release since the last jump, and
		// it adds 50 upward to the Rigidbody2D velocity, so the object needs that component.
		if (this.jump && Input.GetKeyDown (KeyCode.UpArrow) && !this.jumping) {
			// Y movement nullified for the jump, so that jump is always equal (parabolic movement)
			this.verticalInput = 0;
			this.verticalMovement = Vector3.zero;
			gameObject.GetComponent<Rigidbody2D> ().velocity += Vector2.up * 50;
			this.jumping = true;
		} else if (Input.GetKeyUp (KeyCode.UpArrow)) {
			// To detect if jump key has been released between jumps
			this.jumping = false;
		}
	}

	protected virtual void SetMovementVectors ()
	{
		// Input values of horizontal and vertical axes
		this.horizontalInput = Input.GetAxis ("Horizontal");
		this.verticalInput = Input.GetAxis ("Vertical");

		// Any nonzero axis value is raised to at least 0.15 in size, so 0.05 becomes 0.15 and -0.6
		// stays -0.6; with speed 35, full input and a delta of 0.02, a step is 0.7 units along up
		// or forward.
		float minAxis = 0.15f;
		
		this.horizontalInput = this.horizontalInput > 0 ? Mathf.Max (minAxis, this.horizontalInput) : 
			this.horizontalInput < 0 ? Mathf.Min (-minAxis, this.horizontalInput) : 0;
		this.verticalInput = this.verticalInput > 0 ? Mathf.Max (minAxis, this.verticalInput) : 
			this.verticalInput < 0 ? Mathf.Min (-minAxis, this.verticalInput) : 0;
		
		// Vertical movement in up/down direction
		this.verticalMovement = this.verticalInput * this.up * this.speed * TimeController.Instance.DeltaTime;
		// Horizontal movement in left/right direction
		this.horizontalMovement = this.horizontalInput * this.forward * this.speed * TimeController.Instance.DeltaTime;
	}

	/// <summary>
	/// Blocks a step whose sum with currentOffset would reach or pass a limit, checking x for the
	/// horizontal step and y for the vertical one.
	/// </summary>
	protected void RestrictMovement ()
	{
		// Horizontal movement
		if (horizontalMovement.x < 0 && minPositionOffset.x >= currentOffset.x + verticalMovement.x + horizontalMovement.x) {
			//	If player reachs the left world limit
			horizontalMovement.x = 0;
		} else if (horizontalMovement.x > 0 && maxPositionOffset.x <= currentOffset.x + verticalMovement.x + horizontalMovement.x) {
			// If player reachs the right world limit
			horizontalMovement.x = 0;
		}
		// Vertical movement
		if (verticalMovement.y < 0 && minPositionOffset.y >= currentOffset.y + verticalMovement.y + horizontalMovement.y) {
			// If player reachs the bottom world limit
			verticalMovement.y = 0;
		} else if (verticalMovement.y > 0 && maxPositionOffset.y <= currentOffset.y + verticalMovement.y + horizontalMovement.y) {
			// If player reachs the upper world limit
			verticalMovement.y = 0;
		}	
	}

	public void Enable ()
	{
		stopped = false;
	}

	public virtual void Disable ()
	{
		stopped = true;
	}
}
