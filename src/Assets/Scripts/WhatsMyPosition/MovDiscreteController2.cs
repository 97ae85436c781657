/*
 * Steps a transform between the points of a list, one slot per tap, click or arrow key, easing it
 * toward the target slot each frame. SetPositions must supply the list before Update does
 * anything, and InitPosition or SetCurrentPosition places the transform on a slot. When
 * out-of-bounds moves are allowed, slots -1 and Count stand for points one spacing beyond each
 * end; standing on one counts as being in the air, which starts fallingMovement and raises
 * OnFalling every frame. Turning rotates by 180 degrees around y and mirrors the local z of each
 * backward child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * Controller to move a transform across a point array
 */
public class MovDiscreteController2 : MonoBehaviour
{
	public delegate void OnFallingDelegate ();

	public  OnFallingDelegate OnFalling;


	//PUBLIC
	public Camera cam;
	public Transform[] backward;

	//PRIVATE
	private List<Transform> positions;
	private bool stopped = false;
	/// <summary>
	/// targetPos is null while standing still; it equals currentPos while a cancelled move or a
	/// side hit sends the transform back to its own slot.
	/// </summary>
	private int? targetPos = null; //current point target
	private int currentPos = -1; //current position appliying movements
	public float speed = 25.0f;
	private bool movingForward = true;
	private bool allowPlayerOutOfBounds = true; // se posa al actor fuera del area -1 0
	private int nextMov = 0;
	public bool allowFalling = true;
	public bool sideCollision = false;

	public StraightMov2 fallingMovement;

	private int movIncrement = 1;

	private bool teleport = false;
	private bool flashMovement = false;

	/*
	 * GETTERS 
	 */
	public bool IsMovingForward {
		get {
			return this.movingForward;
		}
	}
	/*
	 * METHOD CALLED ON START
	 */
	void Start ()
	{

		if (cam == null) {
			cam = Camera.main;
		}
	}

	/**
	 * Positions
	 **/

	public void SetPositions (List<Transform> pos, bool allowOutOfBounds)
	{
		this.positions = pos;
		this.allowPlayerOutOfBounds = allowOutOfBounds;
	}

	public void InitPosition ()
	{
		// The middle slot, rounded down: 5 points give slot 2, 4 points give slot 1.
		SetCurrentPosition (Mathf.FloorToInt ((this.positions.Count - 1) / 2f));
	}

	private Vector3 GetPosition (int pos)
	{
		// Indices -1 and Count map to the extrapolated end points only when out-of-bounds moves
		// are allowed; otherwise every index goes straight to the list indexer.
		if (this.allowPlayerOutOfBounds) {
			if (pos < 0) {
				return GetMinOutPosition ();
			} else if (pos >= positions.Count) {
				return GetMaxOutPosition ();
			}
		}
		Vector3 rPos = positions [pos].position;
		rPos.z = 0;
		return rPos;
	}

	private Vector3 GetMaxOutPosition ()
	{
		// One spacing past the last point, measured between the first two points: with points at x
		// 0, 10 and 20 this gives 30, and GetMinOutPosition gives -10. Both need at least two
		// points.
		Vector3 rPos = this.positions [this.positions.Count - 1].position + (this.positions [1].position - this.positions [0].position);
		rPos.z = 0;
		return rPos;
	}

	private Vector3 GetMinOutPosition ()
	{
		Vector3 rPos = this.positions [0].position + (this.positions [0].position - this.positions [1].position);
		rPos.z = 0;
		return rPos;

	}

	public void SetCurrentPosition (int pos)
	{
		currentPos = pos;
		targetPos = null;
		nextMov = 0;
		transform.position = GetPosition (currentPos);
	}
	/*
	 * METHOD CALLED ON EVERY FRAME TO CONTROL MOVEMENT
	 */
	void Update ()
	{
		if (stopped || this.positions == null || TimeController.Instance.Paused) {
			return;
		}
		DoMovement ();
	}

	/**
	 * Call when movement ends
	 **/
	private void OnMovementCompleted ()
	{
		this.currentPos = this.targetPos.Value;
		this.targetPos = null;
		sideCollision = false;
	}

	/**
	 * Checks if player is in the air
	 **/
	public bool IsOnAir ()
	{
		return this.currentPos < 0 || this.currentPos == this.positions.Count;
	}

	private void DoMovement ()
	{
		if (allowFalling && IsOnAir ()) {
			fallingMovement.moving = true;
			if (OnFalling != null) {
				OnFalling ();
			}
			return;
		}
		UpdateTarget ();

		if (targetPos != null) {
			UpdateDirection ();
			// Each frame closes a fraction of the remaining distance, capped at all of it: speed
			// 25 at a delta of 0.02 halves the gap per frame, and the move snaps and completes
			// once within 1 unit.
			float increment = speed * TimeController.Instance.DeltaTime;
			if (increment > 1)
				increment = 1;

			Vector3 targetPosition = GetPosition (targetPos.Value);

			if (teleport) {
				Vector3 tmp = targetPosition;
				tmp.z = transform.position.z;
				transform.position = tmp;
			} else {

				Vector3 incrementVector = (targetPosition - transform.position) * increment;
				incrementVector.z = 0;
				transform.position += incrementVector;
			}
			if ((targetPosition - transform.position).magnitude <= 1) {
				Vector3 tmp = targetPosition;
				tmp.z = transform.position.z;
				transform.position = tmp;
				OnMovementCompleted ();
			}
		}
	}

	public void SetTargetPos (int v)
	{
		this.targetPos = v;
		UpdateDirection ();
	}

	private void UpdateDirection ()
	{
		float hInput = 0;
		if (movingForward && targetPos != null && targetPos < currentPos) {
			movingForward = false;
			hInput = -180;
		} else if (!movingForward && targetPos != null && targetPos > currentPos) {
			movingForward = true;
			hInput = 180;
		} 
		if (hInput != 0) {
			transform.Rotate ( 0, hInput, 0 );
			foreach (Transform backwardChild in this.backward) {
				Vector3 tmp = backwardChild.transform.localPosition;
				tmp.z *= -1;
				backwardChild.transform.localPosition = tmp;
			}
		}
	}

	public void ToggleDirection ()
	{
		//Rotation result
		float hInput = movingForward ? -180 : 180;
		//Toggle direction
		movingForward = !movingForward;
		//Apply rotation
		if (hInput != 0) {
			transform.Rotate ( 0, hInput, 0 );
			foreach (Transform backwardChild in this.backward) {
				Vector3 tmp = backwardChild.transform.localPosition;
				tmp.z *= -1;
				backwardChild.transform.localPosition = tmp;
			}
		}
	}

	private void UpdateTarget ()
	{
		nextMov = GetInput ();
		if (targetPos != null && targetPos >= 0 && targetPos < this.positions.Count) {
			// An opposite input during a move sends the transform back to the slot it left and
			// turns it around, instead of queuing a new step.
			if (targetPos > currentPos && nextMov < 0) {
				targetPos = currentPos;
				ToggleDirection ();
				return;
			} else if (targetPos < currentPos && nextMov > 0) {
				targetPos = currentPos;
				ToggleDirection ();
				return;
			}
		}
		// A new step starts only when no move is pending; flashMovement jumps to the last or first
		// slot, and a step past either end goes to Count or -1 only if out-of-bounds moves are
		// allowed.
		if (nextMov != 0 && targetPos == null) {
			if (nextMov > 0 && currentPos + movIncrement < positions.Count) {
				targetPos = flashMovement ? positions.Count - 1 : currentPos + movIncrement;	
			} else if (nextMov < 0 && currentPos - movIncrement >= 0) {
				targetPos = flashMovement ? 0 : currentPos - movIncrement;	
			} else if (this.allowPlayerOutOfBounds) {
				if (nextMov > 0) {
					targetPos = this.positions.Count;	
				} else if (nextMov < 0) {
					targetPos = -1;	
				}
			}
		}
	}
	/**
	 * Mobile Controller functions
	 **/
	private int GetMovByTouch (Vector3 touchPos)
	{
		int rMov = 0;

		Vector3 touchVPPos = cam.ScreenToViewportPoint (touchPos);
		// The middle tenth of the screen width gives no move, and touches in the top 17.5% of the
		// height are ignored as UI.
		if (touchVPPos.x >= 0.55f) {
			rMov = 1;
		} else if (touchVPPos.x <= 0.45f) {
			rMov = -1;
		}
		if (touchVPPos.y > 0.825) {
			rMov = 0; //checked TOP UI area
		}
		return rMov;
	}

	private int GetInput ()
	{
		int rNext = 0;
		// Touches take priority and only the first touch that began this frame counts; a mouse
		// click is read only without touches, and keys only without either.
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					rNext = GetMovByTouch (Input.GetTouch (i).position);
					break;
				}
			}
		} else if (Input.GetMouseButtonDown (0)) {
			rNext = GetMovByTouch (Input.mousePosition);
		} else {
			rNext = (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A)) ? -1 : (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D)) ? 1 : 0;
		}
		return rNext;
	}

	public void Enable ()
	{
		stopped = false;
	}

	public virtual void Disable ()
	{
		stopped = true;
		nextMov = 0;
	}

	/**
	 * OnHit
	 **/
	public bool OnSideCollision(float collisionOffset)
	{
		// just been hit
		if (targetPos == currentPos && targetPos != null) {
			return true;
		}

		// A move toward the hit side is sent back to the current slot, while a move away returns
		// false and carries on. Standing still, the transform is pushed one slot against its
		// facing, which from slot 0 while facing forward targets -1, the left out-of-bounds slot.
		if (this.targetPos != null) {
			if ((collisionOffset < 0 && targetPos < currentPos) || 
			    (collisionOffset > 0 && targetPos > currentPos)) {
				targetPos = currentPos;
				sideCollision = true;
				return true;
			}
		} else {
			targetPos = movingForward ? currentPos - 1 : currentPos + 1;
			sideCollision = true;
			return true;
		}
		return false;
	}

	public Vector3 GetCurrentPosition ()
	{
		return GetPosition (currentPos);
	}

	public void ForceMoveToTargetPosition ()
	{
		if (targetPos.HasValue) {
			SetCurrentPosition (targetPos.Value);
		}
		SetCurrentPosition (currentPos);
	}

	public void TeleportRandom ()
	{
	}
}
