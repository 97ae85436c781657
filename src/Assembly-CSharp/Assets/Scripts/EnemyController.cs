/*
 * Enemy behavior: a detection from its collider stops movement, waits delayToAttack, aims the gun
 * along the movement direction, shoots and plays a random attack animation. Movement resumes when
 * that animation finishes, or at once when there is no gun or no animation controller. The
 * attacking flag makes further detections ignored until the attack ends. The enemy also watches
 * its Target for ENERGY_ZERO and, if destroyAllEnemiesOnDeath is set, destroys every enemy in the
 * scene one after another.
 */
using System.Collections;
using UnityEngine;
using obleren;

public class EnemyController : MonoBehaviour, IEventObserver {
	
	private Target enemyTarget;
	public ColliderController targetDetector;
	public GunController gunController;
	public AnimationUVController animationController;
	public StraightMov2 movController;
	public bool destroyAllEnemiesOnDeath = false;

	private bool attacking;

	public int scoreBonus = 1;

	public float delayToAttack = 0.25f;
	
	
	void Start () {
		enemyTarget = GetComponent<Target>();
		if (enemyTarget != null){
			enemyTarget.AttachObserver(obleren.EventType.ENERGY_ZERO, this);
		}
		
		if (targetDetector != null){
			targetDetector.onCollision += OnTargetDetected;
		}

		// Components left unassigned in the inspector are looked up on the same object.
		if (animationController == null){
			animationController = gameObject.GetComponent<AnimationUVController>();
		}

		if (animationController != null){
			animationController.onAnimationFinished += OnAnimationFinish;
		}

		if (movController == null){
			movController = gameObject.GetComponent<StraightMov2>();
		}
	}
	
	public void OnEvent (obleren.EventType e, object target, object args) {
		if (e == obleren.EventType.ENERGY_ZERO && destroyAllEnemiesOnDeath){
			DestroyAllEnemies();
		}
	}

	private void DestroyAllEnemies(){
		EnemyController[] enemies = FindObjectsOfType<EnemyController>();
		if (enemies != null){
			float delay = 0f;
			foreach(EnemyController enemy in enemies){
				if (enemy != null){
					// Cleared first so that if destroying this enemy raises ENERGY_ZERO, it does
					// not start another sweep.
					enemy.destroyAllEnemiesOnDeath = false;
					enemy.DestroyEnemy(delay);
					// Destruction is staggered by 0.05 s: three enemies go at 0, 0.05 and 0.10 s.
					delay += 0.05f;
				}
			}
		}
	}
	
	private void OnTargetDetected () {
		if (attacking) return;
		attacking = true;
		StartCoroutine(AttackTarget());
	}

	private IEnumerator AttackTarget(){

		if (movController != null){
			movController.moving = false;
		}
		yield return new WaitForSeconds(delayToAttack);
		if (gunController != null){
			if (movController != null){
				gunController.direction = movController.direction;
			}
			gunController.Shoot();

			OnGunShoot();
		}
		// no attack animation will finish the attack
		if (gunController == null || animationController == null){
			OnAttackFinish();
		}
	}

	private void OnGunShoot () {
		if (animationController == null) return;
		
		// Random.value lies in 0 to 1: below 0.45 plays PUNCH (45%), up to 0.7 KICK (25%),
		// otherwise KICK2 (30%).
		float value = Random.value;
		
		if (value < 0.45f) {
			animationController.PlayAnimation(AnimationType.PUNCH, false);
		} else if (value < 0.7f) {
			animationController.PlayAnimation(AnimationType.KICK, false);
		} else {
			animationController.PlayAnimation(AnimationType.KICK2, false);
		}	
	}
	
	private void OnAttackFinish () {
		if (movController != null){
			movController.moving = true;
		}
		attacking = false;
	}
	
	/// <summary>
	/// Any finished animation ends the attack; its name is ignored.
	/// </summary>
	private void OnAnimationFinish(string name){
		OnAttackFinish();
	}

	//  -- PUBLIC --

	public void DestroyEnemy (float delay) {
		StartCoroutine(DestroyEnemyWithDelay(delay));
	}

	//  -- PRIVATE --
	
	private IEnumerator DestroyEnemyWithDelay (float delay) {
		yield return new WaitForSeconds(delay);
		if (enemyTarget != null){
			enemyTarget.Destroy();
		}
	}
}
