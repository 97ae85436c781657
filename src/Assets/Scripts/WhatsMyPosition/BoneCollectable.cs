/*
 * A collectable that initialises exactly like the base Collectable, forwarding every spawn setting
 * unchanged and adding no behaviour of its own.
 */
using UnityEngine;

public class BoneCollectable : Collectable
{

	public SpriteRenderer sprite;

	private SpriteColorAnimation lastStageColorAnimation;

	public override void Init (ItemSpawner itemSpawner, bool showShadow, int scoreMultiplier, bool destroyOnCollision, float delayToActivate, bool canBeSpawnedAtPlayerPosition)
	{
		base.Init (itemSpawner, showShadow, scoreMultiplier, destroyOnCollision, delayToActivate, canBeSpawnedAtPlayerPosition);
	}
}
