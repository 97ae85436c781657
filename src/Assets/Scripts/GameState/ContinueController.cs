/*
 * Runs the continue screen shown after the player loses. When the CONTINUE_MENU state plays, the
 * menu appears after half a second, and its show event pauses the stage and spawns one projectile
 * aimed at a target collider. A collision with that target, or the back button, runs
 * ExplodeAndContinue, which plays the explosion and later switches to GAME_OVER. Button 1
 * continues at once; button 2 continues after a video ad when one is available.
 */
using System.Collections;
using UnityEngine;

public class ContinueController : GameStateController, IMainMenuCallback
{
    public ContinueMenuController menuCtrl;
    public ExplosionController explosionControlller;
    public InstanceProvider projectileProvider;
    public Transform projectileStartPosition;
    public Transform projectileDestination;
    public MenuTargetCollider targetCollider;

    /// <summary>
    /// The one live projectile, or null when none exists; SpawnProjectile replaces it and
    /// DestroyProjectile hands it back to the provider.
    /// </summary>
    private Transform projectileInstance;

    public void Awake()
    {
        // Registering here lets the manager call the lifecycle overrides below for CONTINUE_MENU.
        GameStateManager.Instance.AttachObserver(GameStateType.CONTINUE_MENU, this);
        Debug.Log("AttachObserver");

        // The base class blocks the button handlers for 0.75 seconds of TimeController time after
        // each play.
        delayToInput = 0.75f;

        // These are hooked once in Awake, so collider hits and menu show or hide events reach this
        // controller on every visit to the state.
        targetCollider.onCollisionEvent += HandleCollisionEvent;
        menuCtrl.EventHide += HandleHideMenu;
        menuCtrl.EventShow += HandleEventShow;
    }

    void HandleHideMenu(MenuController obj)
    {
        DestroyProjectile(false);
    }

    void HandleEventShow(MenuController obj)
    {
        // The stage is paused before the projectile spawns, so gameplay stays frozen behind the
        // menu while the projectile is live.
        StageController.Instance.PauseStage();
        SpawnProjectile();
    }

	// Use this for initialization
    public override void OnGameStateInit(GameStateType type)
    {
        base.OnGameStateInit(type);
        menuCtrl.Init();
        menuCtrl.callback = this;
    }

    public override void OnGameStatePlay(GameStateType type)
    {
        Debug.Log("Continue -> Show");
        base.OnGameStatePlay(type);

        menuCtrl.allowInput = true;
        // The 0.5 second wait uses WaitForSeconds, so it runs on Unity's scaled time.
        StartCoroutine(ShowContinue());
        targetCollider.enabled = true;
        // Resets the explosion object's scale to one before each new visit to this state.
        explosionControlller.transform.localScale = Vector3.one;

        AudioController.Instance.PlayContinueMusic();
    }

    IEnumerator ShowContinue()
    {
        yield return new WaitForSeconds(0.5f);
        menuCtrl.Show(true);
    }

    public override void OnGameStateStop(GameStateType type)
    {
        base.OnGameStateStop(type);

        menuCtrl.Hide();
        // Disabling the collider stops a late hit from firing ExplodeAndContinue once the state
        // has ended.
        targetCollider.enabled = false;
        DestroyProjectile(false);
    }
	
    public override void OnGameStateDestroy(GameStateType type)
    {
        base.OnGameStateDestroy(type);

    }

    void DestroyProjectile(bool explode)
    {
        // The null check makes repeated calls harmless, for example when the hide event and
        // OnGameStateStop both call this.
        if (projectileInstance != null)
        {
            projectileProvider.DestroyInstance(projectileInstance);
            projectileInstance = null;
        }
        if (explode)
        {
        }
    }

    IEnumerator DestroyProjectileCo(bool explode, float delay)
    {
        yield return new WaitForSeconds(delay);
        DestroyProjectile(explode);
    }

    public override void Update()
    {
        base.Update();
    }

    void SpawnProjectile()
    {
        // Any earlier projectile is removed first, so no more than one exists; it is parented
        // under this controller's transform.
        DestroyProjectile(false);
        projectileInstance = projectileProvider.CreateRandomInstance(projectileStartPosition.position);
        projectileInstance.SetParent(transform);
    }

    void HandleCollisionEvent()
    {
        ExplodeAndContinue();
    }

    void ExplodeAndContinue()
    {
        // Menu input is turned off so the menu cannot trigger this sequence a second time while
        // the explosion plays.
        menuCtrl.allowInput = false;

        var delay = 0.0f;
        if (explosionControlller != null)
        {
            explosionControlller.Explode();            
            delay = explosionControlller.GetExplosionTime();            
        }   
        
        MenusController.Instance.menuCamera.HitAnimation();
        StartCoroutine(DestroyProjectileCo(true, 0.15f));
        AudioController.Instance.PlayMenuButtonPress();

        // The state change waits for the explosion to finish. If GetExplosionTime returns 1.2,
        // GAME_OVER follows 1.25 seconds later; with no explosion controller it follows after 0.05
        // seconds. The projectile is removed 0.15 seconds in.
        StartCoroutine(GameOverDelayed(delay + 0.05f));
    }


    #region IMainMenuCallback implementation

    public void OnButtonPlayPressed()
    {
    }

    public void OnButtonBackPressed()
    {
        if (!handleInput)
            return;

        // Back works the same as a target hit: explode, then go to game over.
        ExplodeAndContinue();
    }

    IEnumerator GameOverDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameStateManager.Instance.ChangeStateTo(GameStateType.GAME_OVER);
    }

    public void OnButtonNextPressed()
    {
    }

    public void OnButtonSoundPressed(bool on)
    {
    }

    public void OnButton1Pressed()
    {
        if (!handleInput)
            return;
        GameStateManager.Instance.ContinueGame();
        AudioController.Instance.PlayMenuButtonPress();
    }

    public void OnButton2Pressed()
    {
        if (!handleInput)
            return;
        AudioController.Instance.PlayMenuButtonPress();
        // When an ad is available, the continue call is passed as the ad's callback, so it runs
        // only when ShowVideo invokes it; otherwise the game continues at once.
        if (VideoAdsController.Instance.ExistsVideoAvailable())
        {
            VideoAdsController.Instance.ShowVideo(delegate
            {
                GameStateManager.Instance.ContinueGame(true);
            });
        }
        else
        {
            GameStateManager.Instance.ContinueGame(true);
        }
    }

    #endregion
}
