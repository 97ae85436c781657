/*
 * Moves element transforms with the shared base logic in one of several input modes: analogue axes
 * with a minimum speed, constant unit speed per axis, or permanent motion whose direction a key
 * press reverses. Each frame it reports WALKING or IDLE and turns the object through
 * ApplyRotation; with changeDirectionOnBounds, hitting a horizontal limit reverses both axes for
 * the next frame.
 */
using UnityEngine;

public class MovementZigZagController : MovementBaseController
{

	public Transform[] elements;
	public Transform[] shadows;

	public bool constantMovement;
	public bool alwaysMoving;
	public bool alwaysChangeDirection;
	public bool changeDirectionOnBounds;
	public float minMovement = 0.2f;

	// Use this for initialization
	void Start ()
	{
		this.currentOffset = Vector3.zero;
		// alwaysMoving starts diagonal motion with both inputs at 1.
		if (alwaysMoving) {
			this.horizontalInput = 1;
			this.verticalInput = 1;
		}

		if (this.elements == null || this.elements.Length == 0) {
			this.elements = new Transform[1];
			this.elements [0] = this.transform;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (stopped) {
			return;
		}

		if (Input.anyKeyDown && alwaysChangeDirection) {
			this.horizontalInput *= -1;
			this.verticalInput *= -1;
		}
		// With alwaysMoving and no axis input the previous inputs are kept, so motion continues.
		if (alwaysMoving && Input.GetAxis ("Horizontal") == 0 && Input.GetAxis ("Vertical") == 0) {
			
		} else if(constantMovement){
			// With alwaysChangeDirection the axes do not steer; only key presses flip the inputs.
			if(alwaysChangeDirection){

			} else {
				// Always moves
				if(Input.GetAxis ("Horizontal") != 0){
					this.horizontalInput = 1 * Mathf.Sign (Input.GetAxis ("Horizontal"));
				} else if(!alwaysMoving){
					this.horizontalInput = 0;
				}
				
				if(Input.GetAxis ("Vertical") != 0){
					this.verticalInput = 1 * Mathf.Sign (Input.GetAxis ("Vertical"));
				}  else if(!alwaysMoving){
					this.verticalInput = 0;
				}
			}
		} else {
			this.horizontalInput = Input.GetAxis ("Horizontal");
			this.verticalInput = Input.GetAxis ("Vertical");

			//Dynamic movement, on input axis value -> player velocity
			if (this.horizontalInput != 0 && Mathf.Abs (this.horizontalInput) < this.minMovement) {
				this.horizontalInput = this.minMovement * Mathf.Sign (this.horizontalInput);
			}
			if (this.verticalInput != 0 && Mathf.Abs (this.verticalInput) < this.minMovement) {
				this.verticalInput = this.minMovement * Mathf.Sign (this.verticalInput);
			}
		}

		// Vertical movement in up/down direction
		this.verticalMovement = this.verticalInput * this.up * this.speed * TimeController.Instance.DeltaTime;
		// Horizontal movement in left/right direction
		this.horizontalMovement = this.horizontalInput * this.forward * this.speed * TimeController.Instance.DeltaTime;


		// Bunch of conditions to restrict player movement near world limits
		bool horizontalOffset = RestrictMovement ();
		// The clamp already zeroed this frame's horizontal x; the reversed inputs take effect from
		// the next frame and also set the facing below.
		if (horizontalOffset && changeDirectionOnBounds) {
			this.horizontalInput *= -1;
			this.verticalInput *= -1;
		}
		this.currentOffset += verticalMovement + horizontalMovement;

		// For every single element whose movement needs to be controlled
		foreach (Transform child in this.elements) {
			child.position += verticalMovement + horizontalMovement;
		}

		foreach (Transform child in this.shadows) {
			child.position += horizontalMovement;
		}

		if (onChangeState != null) {
			if ((verticalMovement + horizontalMovement).magnitude > 0) {
				onChangeState.Invoke (MovementStateType.WALKING);
			} else {
				onChangeState.Invoke (MovementStateType.IDLE);
			}
		}

		this.ApplyRotation(this.horizontalInput);
	}
}
