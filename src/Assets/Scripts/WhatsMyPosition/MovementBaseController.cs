/*
 * Shared state and helpers for movement controllers: facing, the per-frame vertical and horizontal
 * steps, and currentOffset, the total displacement checked against minPositionOffset and
 * maxPositionOffset. Subclasses fill the step vectors, pass them through RestrictMovement, then
 * add them to currentOffset. ApplyRotation turns the object around when input points against its
 * facing and reports the new direction to attached observers and to onChangeDirection, and
 * MoveToClosestTarget tweens the object toward a nearby object of a given type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using obleren;

public class MovementBaseController : MonoBehaviour
{
	public delegate void OnChangeStateDelegate (MovementStateType state);

	public delegate void OnChangeDirectionDelegate (Vector3 dir);

	public bool stopped = false;

	protected bool movingForward = true;

	public Vector3 up = new Vector3 (1, 0, 0);
	public Vector3 forward = new Vector3 (0, 1, 0); 

	public float speed = 35.0f;

	protected float rotationY = 0;
	protected Vector3 verticalMovement;
	protected Vector3 horizontalMovement;
	protected float horizontalInput = 0f;
	protected float verticalInput = 0f;
	public Vector3 maxPositionOffset;
	public Vector3 minPositionOffset;
	protected Vector3 currentOffset;

	private List<IEventObserver> observers;

	public OnChangeStateDelegate onChangeState;
	public OnChangeDirectionDelegate onChangeDirection;
	public List<Transform> rotateThis;

	public void AttachObserver (IEventObserver o)
	{
		if (this.observers == null)
			this.observers = new List<IEventObserver>();
		this.observers.Add(o);
	}

	public void NotifyObservers (obleren.EventType ev, object target, object args)
	{
		if (this.observers != null) {
			foreach (IEventObserver observer in this.observers) {
				observer.OnEvent (ev, target, args);
			}
		}
	}

	/*
	 * Moves towards the closest target lying in the input direction
	 */
	public void MoveToClosestTarget (Type targetType, float minDistance, float maxDistance)
	{
		float inputHorizontal = Input.GetAxis ("Horizontal");
		float inputVertical = Input.GetAxis ("Vertical");

		// targetType must be a MonoBehaviour type, since each found object is cast to
		// MonoBehaviour in the loop.
		UnityEngine.Object[] enemies = UnityEngine.Object.FindObjectsOfType (targetType);
		MonoBehaviour closestEnemie = null;
		float distance = maxDistance;
		float currentDistance;

		bool inRange = false;
		foreach (MonoBehaviour enemie in enemies) {
			currentDistance = Vector3.Distance (enemie.transform.position, transform.position);
			if (currentDistance < distance && currentDistance > minDistance) {
				inRange = true;
				Vector3 targetDirection = enemie.transform.position - this.transform.position;
				// A candidate counts only if it lies in the quadrant the input points at; an axis
				// with zero input accepts either side.
				if ((Mathf.Sign (targetDirection.x) == Mathf.Sign (inputHorizontal) || inputHorizontal == 0)
				    && (Mathf.Sign (targetDirection.y) == Mathf.Sign (inputVertical) || inputVertical == 0)) {
				} else {
					inRange = false;
				}
				if (inRange) {
					distance = currentDistance;
					closestEnemie = enemie;
				}
			}
		}
		if (closestEnemie != null) {
			iTween.StopByName (this.gameObject, "MoveToClosestTarget");
			// The destination stops minDistance short of the target on the line toward it, and
			// currentOffset takes the whole displacement at once although the tween lasts 0.3
			// seconds.
			Vector3 t = closestEnemie.transform.position - 
				(closestEnemie.transform.position - this.transform.position).normalized * minDistance;
			iTween.MoveTo (this.gameObject, iTween.Hash
				(   "name", "MoveToClosestTarget",
				    "time", 0.3f, 
				    "position", t
				));
			currentOffset += t - this.transform.position;
			float hInput = Utils.GetNonZeroAxis (Vector3.Project (t - this.transform.position, this.forward));
			ApplyRotation (hInput);
		}
	}

	public virtual void ApplyRotation (float hInput)
	{
		this.rotationY = 0;
		if (hInput > 0 && movingForward) {
			rotationY = -180;
			movingForward = false;
		} else if (hInput < 0 && !movingForward) {
			rotationY = 180;
			movingForward = true;
		}

		if (rotationY != 0) {
			transform.Rotate ( 0, rotationY, 0 );
			// After a -180 turn the reported direction is +forward, and after a 180 turn it is
			// -forward.
			Vector3Null dirMovement = new Vector3Null ( rotationY == -180 ? this.forward * 1 : this.forward * -1 );
			NotifyObservers ( obleren.EventType.CHANGE_DIRECTION, this, dirMovement );
			if(onChangeDirection != null){
				onChangeDirection(dirMovement.Value);
			}
		}
	}

	/**
	 * Restrict Movement
	 **/
	protected bool RestrictMovement ()
	{
		// Each limit zeroes a step that would reach or pass it: with minPositionOffset.x -5,
		// currentOffset.x -4.8 and a step of -0.3, the sum -5.1 blocks it. Only a horizontal block
		// makes the result true.
		bool horizontalOffset = false;
		// Horizontal movement
		if (horizontalMovement.x < 0 && minPositionOffset.x >= currentOffset.x + verticalMovement.x + horizontalMovement.x) {
			//	If player reachs the left world limit
			horizontalMovement.x = 0;
			horizontalOffset = true;
		} else if (horizontalMovement.x > 0 && maxPositionOffset.x <= currentOffset.x + verticalMovement.x + horizontalMovement.x) {
			// If player reachs the right world limit
			horizontalMovement.x = 0;
			horizontalOffset = true;
		}
		// Vertical movement
		if (verticalMovement.y < 0 && minPositionOffset.y >= currentOffset.y + verticalMovement.y + horizontalMovement.y) {
			// If player reachs the bottom world limit
			verticalMovement.y = 0;
		} else if (verticalMovement.y > 0 && maxPositionOffset.y <= currentOffset.y + verticalMovement.y + horizontalMovement.y) {
			// If player reachs the upper world limit
			verticalMovement.y = 0;
		}	
		return horizontalOffset;
	}

	public static T Cast<T> (object o)
	{
		// Unchecked cast, so an object of another type throws InvalidCastException.
		return (T)o;
	}
}
