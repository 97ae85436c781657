/*
 * Moves an entity through a RaycastEntityCollision helper instead of setting its transform, using
 * the shared base for limits, facing and observers. Each frame horizontal input is snapped to -1,
 * 0 or 1 while the vertical step always comes from gravity; the steps are clamped, added to
 * currentOffset and handed to the helper, then the listed transforms turn if the facing flips and
 * AfterDoMovement runs. Ground-layer triggers are passed on to the helper.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * Entity Physical Movement Controller
 */
public class MovementPhysicalController : MovementBaseController
{
	protected Vector3 movement;

	[HideInInspector]
	public bool jump = false;

	public Vector3 maxVelocity = Vector3.zero;

	public int maxJumps = 1;

	protected int currentJump = 0;

	protected float jumpingDelay = 0;
	protected bool jumping = false;

	protected RaycastEntityCollision entityCollision = new RaycastEntityCollision ();



	// Use this for initialization
	protected virtual void Start ()
	{
		// With no transforms listed to rotate, the object's own transform is used.
		if(this.rotateThis == null || this.rotateThis.Count == 0){
			if(this.rotateThis == null){
				this.rotateThis = new List<Transform>();
			}
			this.rotateThis.Add(this.transform);
		}
		entityCollision.Init (gameObject);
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
		Jump ();
		RestrictMovement ();
		movement = verticalMovement + horizontalMovement;
		currentOffset += verticalMovement + horizontalMovement;

		rotationY = 0;
		if (horizontalInput > 0 && movingForward) {
			rotationY = -180;
			movingForward = false;
		} else if (horizontalInput < 0 && !movingForward) {
			rotationY = 180;
			movingForward = true;
		}

		entityCollision.Move (movement);

		if (rotationY != 0) {
			foreach (Transform child in this.rotateThis) {
				child.Rotate ( 0, rotationY, 0 );
			}
			Vector3Null dirMovement = new Vector3Null ( rotationY == -180 ? this.forward * 1 : this.forward * -1 );
			// Unlike ApplyRotation, this turn is reported only to observers; onChangeDirection is
			// not called here.
			NotifyObservers ( obleren.EventType.CHANGE_DIRECTION, this, dirMovement );
		}
		this.AfterDoMovement();
	}

	protected virtual void AfterDoMovement(){}

	protected virtual void Jump () {}

	void OnCollisionEnter (Collision collisionInfo)
	{
		// Landing on a Ground-layer collider while jumping resets the jump count.
		if (jumping && collisionInfo.gameObject.layer == LayerMask.NameToLayer ("Ground")) {
			this.jumping = false;
			this.currentJump = 0;
		}
	}

	void OnTriggerEnter (Collider collisionInfo)
	{
		if (collisionInfo.gameObject.layer == LayerMask.NameToLayer ("Ground")) {
			entityCollision.OnGroundCollision (collisionInfo);
		}
	}

	void OnTriggerStay (Collider collisionInfo)
	{
		if (collisionInfo.gameObject.layer == LayerMask.NameToLayer ("Ground")) {
			entityCollision.OnGroundCollision (collisionInfo);
		}
	}

	protected virtual void SetMovementVectors ()
	{
		this.horizontalInput = Input.GetAxis ("Horizontal");
		this.verticalInput = Input.GetAxis ("Vertical");
		// The Vertical axis is replaced by gravity: with gravity -9.81, speed 35 and a delta of
		// 0.02 the step is about -6.87 per frame.
		this.verticalInput = Physics.gravity.y;

		this.horizontalInput = horizontalInput > 0 ? 1 : (horizontalInput < 0 ? -1 : 0);
		
		this.movement.y = verticalInput * this.speed * TimeController.Instance.DeltaTime;
		// Horizontal movement in left/right direction
		this.movement.x = horizontalInput * this.speed * TimeController.Instance.DeltaTime;
		// Movement vectors to be restricted near the world limits
		this.verticalMovement = new Vector3 (0, this.movement.y, 0);
		this.horizontalMovement = new Vector3 (this.movement.x, 0, 0);
	}
}
