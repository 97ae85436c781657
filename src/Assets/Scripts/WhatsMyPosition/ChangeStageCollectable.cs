/*
 * A collectable that, once active, raises a holy light on itself and lays a vertical trail of
 * eight bonus items from its position to the top of the view. Collecting it fades the light slowly
 * and leaves the trail in place, while being disabled or destroyed first removes the trail through
 * the spawner and fades the light quickly. The destroying flag makes whichever of these happens
 * first the only cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeStageCollectable : Collectable
{
	private HolylightController holyLight;
	private bool destroying;

	private List<Transform> bonusInstances = new List<Transform> ();

	public override void Init (ItemSpawner itemSpawner, bool showShadow, int scoreMultiplier, bool destroyOnCollision, float delayToActivate, bool canBeSpawnedAtPlayerPosition)
	{
		base.Init (itemSpawner, showShadow, scoreMultiplier, destroyOnCollision, delayToActivate + 0.2f, canBeSpawnedAtPlayerPosition);
	}

	protected override void OnActivate ()
	{
		base.OnActivate ();
		SpawnHolyLight ();
		SpawnItemPath ();
	}

	private void OnDestroyHolylight ()
	{
		this.holyLight.OnDestroyHolylight -= OnDestroyHolylight;
		this.holyLight = null;
	}

	private void SpawnHolyLight ()
	{
		this.holyLight = Global.Instance.CreateHolyLight (this.transform, 0f);
		this.holyLight.OnDestroyHolylight += OnDestroyHolylight;
	}

	/*
	 * Generates power-ups path to next stage
	 */
	private void SpawnItemPath ()
	{
		Vector3 screenInitialPos = CameraController.Instance.GetStaticCamera ().ViewportToWorldPoint (new Vector3 (0, 0, 0));
		float cameraHeight = Camera.main.orthographicSize * 2;
		// endHeight is the distance from this item to the top of the view: with orthographicSize
		// 10 and the item 5 above the bottom edge it is 20 - 5 = 15, so bonuses sit every 1.875 up
		// to the top.
		float endHeight = cameraHeight - (this.transform.position.y - screenInitialPos.y);
		int bonusToSpawn = 8;
		int multiplier = StageController.Instance.GetBonusMultiplier();
		Vector3 diff = new Vector3 (0, endHeight / bonusToSpawn, 0);
		for (int i = 1; i <= bonusToSpawn; i++) {
			Transform newBonus = this.itemSpawner.SpawnDefaultItem (false, false, multiplier, false, 
				this.transform.position + diff * i, 0, true);
			bonusInstances.Add (newBonus);
		}
	}

	protected override void OnCollected ()
	{
		base.OnCollected ();
		if (this.destroying) {
			return;
		}
		if (this.holyLight != null) {
			holyLight.FadeOut (1.5f, true);
		}
		this.destroying = true;
	}

	private void OnDisable ()
	{
		this.OnDestroy ();
	}

	private void OnDestroy ()
	{
		if (this.destroying) {
			return;
		}
		if (this.itemSpawner != null) {
			this.itemSpawner.DestroyInstances (bonusInstances);
		}
		this.bonusInstances.Clear ();
		if (this.holyLight != null) {
			holyLight.FadeOut (0.5f, false);
		}
		this.destroying = true;
	}
}
