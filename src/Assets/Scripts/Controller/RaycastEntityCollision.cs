/*
 * Moves an entity with a box collider by a requested delta, stopping it at Ground- and
 * Player-layer colliders found by raycasts from its bounds, and records what it hit in the public
 * properties. Init must be called first to cache the layers, collider and object. Move resolves
 * the vertical delta first, then the horizontal one, then one diagonal ray, and applies the
 * adjusted delta to x and y. The diagonal ray runs only when both deltas remain non-zero and no
 * side hit or ground was found. Each axis check clears its own flags before casting.
 */
using UnityEngine;

public class RaycastEntityCollision : IEntityCollision
{

	public GameObject ObjectCollidedWith { get; set; }
	public bool OnGround { get; set; }
	public bool SideCollision { get; set; }
	public GameObject SideCollisionObj { get; set; }
	public bool PlayerCollisionX{ get; set; }
	public bool PlayerCollisionY{ get; set; }
	public Vector3 HitNormal { get; set; }

	public bool climb = true;
	private BoxCollider _collider;
	private Rect _collisionRect;

	private LayerMask _collisionMask;
	private LayerMask _playerMask;
	private GameObject _entityGo;
	
	public void Init(GameObject entityGo)
	{	
		// These fields hold layer indices, not bit masks: the raycasts shift them into masks with
		// 1 <<, and the hit checks compare them directly with GameObject.layer.
		_collisionMask = LayerMask.NameToLayer("Ground");
		_playerMask = LayerMask.NameToLayer("Player");
		_collider = entityGo.GetComponent<BoxCollider>();
		_entityGo = entityGo;
	}

	public void Move( Vector3 moveAmount )
	{
		float deltaX = moveAmount.x;
		float deltaY = moveAmount.y;
		Vector3 entityPosition = _entityGo.transform.position;
		
		// The sign of deltaX sets the end of the box the vertical rays start from; Mathf.Sign(0)
		// is 1, so with no horizontal movement the rays run from right to left.
		deltaY = YAxisCollisions(deltaY, Mathf.Sign(deltaX), entityPosition);
		// With no horizontal movement the horizontal check is skipped, so SideCollision,
		// PlayerCollisionX and SideCollisionObj keep the values from the previous Move.
		if(deltaX != 0)
		{
			deltaX = XAxisCollisions(deltaX, entityPosition, ref deltaY);
		}
		
		// The diagonal ray covers a corner the two axis checks can miss. It runs only when the
		// entity is moving in both axes, has no side hit and is not on ground.
		if(deltaX != 0 && deltaY != 0 && !SideCollision && !OnGround)
		{
			DiagonalCollisions(ref deltaX, ref deltaY, entityPosition);
		}
		
		// Built from a Vector2, so the position's z never changes.
		Vector3 transformationVector = new Vector2(deltaX, deltaY);
		_entityGo.transform.position += transformationVector;
	}

	private float XAxisCollisions(float deltaX, Vector3 entityPosition, ref float deltaY)
	{
		SideCollision = false;
		PlayerCollisionX = false;
		ObjectCollidedWith = null;
		SideCollisionObj = null;
		_collisionRect = GetNewCollisionRect();
		
		// Rays start at the box centre: half the width reaches the edge, and the extra |deltaX|
		// covers this move.
		float rayLength = _collisionRect.width / 2 + Mathf.Abs(deltaX);
		
		float rayPaddingVertical = 0.04f;
		// Rays are inset 0.04 from the bottom and top edges; with four rays, i/3 places them at 0,
		// 1/3, 2/3 and 1 of that span.
		int numberOfHorizontalRays = 4;
		Vector3 raycastDownPosition = new Vector3(_collisionRect.center.x, _collisionRect.yMin + rayPaddingVertical, entityPosition.z);
		Vector3 raycastUpPosition = new Vector3(_collisionRect.center.x, _collisionRect.yMax - rayPaddingVertical, entityPosition.z);
		
		//Loop trough any horizontal rays
		for (int i = 0; i < numberOfHorizontalRays; i++)
		{
			//calculate normalized value for the horizontal rays to be spread out over the height of the box
			float v = (float)i / (float)(numberOfHorizontalRays - 1);
			Vector3 rayPosition = Vector3.Lerp(raycastDownPosition, raycastUpPosition, v);
			
			Ray ray = new Ray(rayPosition, new Vector2(Mathf.Sign(deltaX), 0f));
			Debug.DrawRay(ray.origin, ray.direction, Color.white);
			RaycastHit hit;
			// Ground is tested first, so a ground hit within rayLength is used even when a Player
			// collider is nearer.
			if ( Physics.Raycast(ray, out hit, rayLength, 1 << _collisionMask.value ) ||
				 Physics.Raycast(ray, out hit, rayLength, 1 << _playerMask.value ))
			{
				HitNormal = hit.normal;
				Debug.DrawRay(ray.origin, ray.direction, Color.yellow);
				float side = Mathf.Sign(deltaX) == -1 ? _collisionRect.xMin : _collisionRect.xMax;
				float direction = 0.01f * Mathf.Sign(deltaX);
				if(climb == false){
					direction *= -1;
				}
				// deltaX becomes the gap from the box's leading edge to the hit, plus 0.01 in the
				// move direction, or minus 0.01 when climb is false. With centre x 0, width 1,
				// moving right and a hit at distance 0.8, the result is 0 + 0.8 - 0.5 + 0.01 =
				// 0.31.
				deltaX = _collisionRect.center.x + ((hit.distance) * ray.direction.x) - side + direction;
				
				// A Player hit cancels horizontal movement altogether and records the player; any
				// other hit is a side collision.
				if(hit.transform.gameObject.layer == _playerMask){
					PlayerCollisionX = true;
					deltaX = 0;
					ObjectCollidedWith = hit.transform.gameObject;
				}
				else
				{
					SideCollision = true;
					SideCollisionObj = hit.transform.gameObject;
				}
				// Only the first ray that hits, scanning from bottom to top, is used.
				break;
			}
		}
		
		return deltaX;
	}
	
	private float YAxisCollisions(float deltaY, float dirX, Vector3 entityPosition)
	{
		OnGround = false;
		PlayerCollisionY = false;
		ObjectCollidedWith = null;
		_collisionRect = GetNewCollisionRect();
		
		// Same reach as horizontally: half the height to the edge plus |deltaY| for this move.
		float rayLength = _collisionRect.height / 2 + Mathf.Abs(deltaY);
		
		float rayPaddingHorizontal = 0.04f;
		int numberOfVerticalRays = 4;
		Vector3 raycastLeftPosition = new Vector3(_collisionRect.xMin + rayPaddingHorizontal, _collisionRect.center.y, entityPosition.z);
		Vector3 raycastRightPosition =  new Vector3(_collisionRect.xMax - rayPaddingHorizontal, _collisionRect.center.y, entityPosition.z);
		
		//Loop trough any vertical rays
		for (int i = 0; i < numberOfVerticalRays; i++)
		{
			//calculate normalized value for the vertical rays to be spread out over the width of the box
			float v = (float)i / (float)(numberOfVerticalRays - 1);
			Vector3 rayPosition = dirX == -1 
				? Vector3.Lerp(raycastLeftPosition, raycastRightPosition, v)
				: Vector3.Lerp(raycastRightPosition, raycastLeftPosition, v);
			
			Ray ray = new Ray(rayPosition, new Vector2(0, Mathf.Sign(deltaY)));
			Debug.DrawRay(ray.origin, ray.direction, Color.white);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, rayLength, 1 << _collisionMask.value) || Physics.Raycast(ray, out hit, rayLength, 1 << _playerMask.value))
			{
				HitNormal = hit.normal;
				Debug.DrawRay(ray.origin, ray.direction, Color.yellow);
				float sideCollision = Mathf.Sign(deltaY) == -1 ? _collisionRect.yMin : _collisionRect.yMax;
				float originOffset = 0.0005f;
				// Uses the same edge-to-hit gap, with a 0.0005 offset always added upward. Falling
				// with centre y 2, height 1 and a hit at distance 0.9 gives 2 - 0.9 - 1.5 + 0.0005
				// = -0.3995.
				deltaY = _collisionRect.center.y + (hit.distance * ray.direction.y) - sideCollision + originOffset;
				
				// A player below counts only when the adjusted delta still points downward.
				if(hit.collider.gameObject.layer == _playerMask && Mathf.Sign(deltaY) == -1)
				{
					PlayerCollisionY = true;
					ObjectCollidedWith = hit.transform.gameObject;
				}
				
				// OnGround is set by any vertical hit, including a hit above while moving up and a
				// hit on a player.
				OnGround = true;
				break;
			}
		}
		
		return deltaY;
	}

	/// <summary>
	/// Casts one ray from the box centre along the signs of both deltas, reaching half the box
	/// height plus |deltaX|, against Ground only; a hit cancels horizontal motion and leaves deltaY
	/// as it is.
	/// </summary>
	private void DiagonalCollisions(ref float deltaX, ref float deltaY, Vector3 entityPosition)
	{
		_collisionRect = GetNewCollisionRect();

		float rayLength = _collisionRect.height / 2 + Mathf.Abs(deltaX);
		
		Ray ray = new Ray(_collisionRect.center, new Vector2(Mathf.Sign(deltaX), Mathf.Sign(deltaY)));
		Debug.DrawRay(ray.origin, ray.direction, Color.white);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, rayLength,  1 << _collisionMask.value))
		{
			HitNormal = hit.normal;
			Debug.DrawRay(ray.origin, ray.direction, Color.yellow);
			deltaX = 0;
			SideCollisionObj = hit.transform.gameObject;
			SideCollision = true;
		}
	}

	/// <summary>
	/// Lifts the entity out of a collider it has sunk into. When its bottom lies above the other
	/// collider's bottom but not above its top, the entity moves up until its bottom is 0.1 above
	/// that top. For example, own min y 0.8 against other bounds 0 to 1 shifts it by 1 - 0.8 + 0.1
	/// = 0.3.
	/// </summary>
	public void OnGroundCollision(Collider collisionInfo)
	{
		float collisionOffset = 0.1f;
		
		if( _collider.bounds.min.y <= collisionInfo.bounds.max.y )
		{
			if( _collider.bounds.min.y > collisionInfo.bounds.min.y )
			{
				float yFix = collisionInfo.bounds.max.y - _collider.bounds.min.y + collisionOffset;
				
				_entityGo.transform.position += new Vector3( 0f, yFix, 0f ) * 1f;
			}
		}
	}
	
	private Rect GetNewCollisionRect()
	{
		// World-space x/y rectangle of the collider bounds, recomputed on each call so it follows
		// the current position.
		return new Rect(_collider.bounds.min.x, _collider.bounds.min.y, _collider.bounds.size.x, _collider.bounds.size.y);
	}
}
