using UnityEngine;

/// <summary>
/// Moves an entity and resolves its collisions, keeping what it collided with on the last move.
/// </summary>
public interface IEntityCollision
{
	GameObject ObjectCollidedWith { get; set; }
	bool OnGround { get; set; }
	bool SideCollision { get; set; }
	GameObject SideCollisionObj { get; set; }
	bool PlayerCollisionX { get; set; }
	bool PlayerCollisionY { get; set; }
	Vector3 HitNormal { get; set; }

	void Init(GameObject entityGo);
	void Move(Vector3 moveAmount);
	void OnGroundCollision(Collider collisionInfo);
}
