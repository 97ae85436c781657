/*
 * Runs one spawned player object and subscribes to its movement controller, animation controller,
 * skin manager and gun. On a collision it decides between a side bump, losing the helmet, or
 * death. Awake wires these collaborators, applies the selected skin and turns on any active
 * flying, helmet or magnet powerup. Stage transitions are iTween moves whose completion handlers
 * are named by string: AppearFromBottom raises the player from below with a holy light and an
 * optional bonus trail, ChangeStageAnimation lifts it off screen with the shadow detached, and
 * StageClear floats the skull upward. Death goes back through the owning PlayerController, which
 * destroys this object.
 */
using obleren;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInstanceController : MonoBehaviour
{
    public GunController gunController;
    public AnimationUVController animationController;
    public bool comboMode;
    /// <summary>
    /// Count of shoot animations in progress; while it is above zero, new shots start no animation
    /// and OnAnimationFinish leaves the gun stopped.
    /// </summary>
    int currentAnimCount;

    public bool deathOnGroundCollision;
    public string deathOnGroundWithTag;

    public PlayerController playerController;
    Target target;

    public Transform skull;
    public Vector3 skullLocalPostion;

    public ParticleSystem blood;

    public bool changeGunDirectionByMovement = true;
        
    MovDiscreteController2 movCtrl;

    public bool falling;

    public Transform bloodyExplosion;

    public Transform shadow;
    public Vector3 shadowLocalPostion;

    /// <summary>
    /// Set by a lethal collision; after that, HandleCollision and UpdateStageData return at once.
    /// </summary>
    bool dead;

    public FloatingMov flyingAnimation;
    public Vector3 flyingPositionOffset;

    public SpriteRenderer helmetSprite;
    public ExplosionController helmetExplosion;

    public SpriteRenderer skinSprite;

    /// <summary>
    /// While true, a lethal non-Death collision costs the helmet instead of the life.
    /// </summary>
    bool helmetOn;

    Vector3 defaultSkinOffset;

    public MagneticPower magneticPower;

    GameObject holyObj;

    List<Transform> bonusInstances;

    /// <summary>
    /// Holds the destination of AppearFromBottom until its tween completes; GetPlayerStagePosition
    /// exposes it.
    /// </summary>
    Vector3Null targetPosition;

    HolylightController stageClearHolylight;

    /// <summary>
    /// Set by FlyingOn; cleared by StopFlying once the player lands after having taken off.
    /// </summary>
    bool isFlying = false;

    /// <summary>
    /// Records whether the player has been airborne since flying started, so the next landing ends
    /// the flight.
    /// </summary>
    bool isFlyingUsed = false;

    Powerup jetpackPowerup;

    Powerup helmetPowerup;

    Skin currentSkin;

    void Awake()
    {
        movCtrl = gameObject.GetComponent<MovDiscreteController2>();
        if (movCtrl != null)
        {
            // UpdateStageData relies on movCtrl, so it runs here only when that component exists.
            UpdateStageData();
            movCtrl.OnFalling += OnFalling;
        }
        
        if (animationController == null) animationController = gameObject.GetComponent<AnimationUVController>();
        if (animationController != null) animationController.onAnimationFinished += OnAnimationFinish;

        target = gameObject.GetComponent<Target>();
        
        // The skull's starting local position is captured so that later stage animations can
        // restore it.
        skullLocalPostion = skull.localPosition;

        blood.gameObject.SetActive(Constants.SHOW_BLOOD);


        

        defaultSkinOffset = skinSprite.transform.localPosition;
        
        // The current skin is applied now and later changes arrive through the event; OnDestroy
        // unsubscribes.
        Skin skin = SkinsManager.Instance.GetSelectedSkin();
        if (skin != null) ChangeSkin(skin);
        SkinsManager.Instance.EventChangeSkin += ChangeSkin;

        magneticPower.playerInstanceController = this;

        ConfigurePowerups();
    }

    void ConfigurePowerups()
    {
        List<Powerup> powerups = PowerupsManager.Instance.GetPowerups();
        foreach (Powerup powerup in powerups)
        {
            if (powerup.IsActive())
            {
                if (powerup.type == PowerupType.FLY) FlyingOn(powerup);
                else if (powerup.type == PowerupType.HELMET) ActiveHelmet(powerup);
                else if (powerup.type == PowerupType.MAGNET) ActivateMagneticPower();
            }
        }
    }

    public void UpdateStageData()
    {
        if (movCtrl == null || dead) return;       

        movCtrl.SetPositions(StageController.Instance.GetPlayerPositions(), StageController.Instance.GetSelectedStageInfo().AllowPlayerOutOfBounds);

        movCtrl.InitPosition();
   
       
        skull.localPosition = skullLocalPostion;

        // The shadow is reparented after ChangeStageAnimation detached it. It keeps its current z,
        // while x and y come from the stored offset.
        shadow.parent = transform;

        shadowLocalPostion.z = shadow.localPosition.z;
        shadow.localPosition = shadowLocalPostion;
    }

    public bool IsOnAir()
    {
        return movCtrl.IsOnAir();
    }

    public float AppearFromBottom(bool withBonus)
    {
        if (movCtrl == null) return 0;
        float duration = 0.7f;
        Vector3 pos = transform.position;
        // The player starts half a screen width below its final spot. With orthographicSize 5 at
        // 1920x1080, GetScreenWidth gives about 17.78, so the player moves down about 8.89 units.
        transform.position -= new Vector3(0, GetScreenWidth()/2, 0);
        targetPosition = new Vector3Null(pos);
        SpawnHolyLight(0.4f, 0.2f, pos, withBonus, true);
        // Stopping earlier tweens on this object keeps them from fighting the new move.
        iTween.Stop(gameObject);
        // easeOutBack overshoots slightly and settles; on completion iTween calls
        // OnCompleteAppearFromBottom by name.
        iTween.MoveTo(gameObject, iTween.Hash("name", "AppearFromBottom", "position", pos, "time", duration, "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject, "oncomplete", "OnCompleteAppearFromBottom", "delay", 0f));
        return duration;
    }

    void SpawnHolyLight(float fadeOutDelay, float fadeOutTime, Vector3 targetPos, bool withBonus, bool centerLightOnY)
    {
        // Only one holy light exists at a time; a previous one is destroyed first.
        if (holyObj != null) Destroy(holyObj);
        holyObj = Instantiate<GameObject>(Global.Instance.holylightPrefab);
        Vector3 holyPos = transform.position;
        // With centerLightOnY the light sits at world y 0, and it is always offset 5 units along z
        // from the player.
        if (centerLightOnY) holyPos.y = 0;
        holyPos.z += 5;
        holyObj.transform.position = holyPos;
        HolylightController holyCtrl = holyObj.GetComponent<HolylightController>();
        holyCtrl.Init(null);
        holyCtrl.FadeOut(fadeOutTime, fadeOutDelay);

        if (withBonus)
        {
            ItemSpawner spawner = StageController.Instance.GetItemSpawner();
            // Viewport y -0.1 is just below the bottom edge of the static camera. The bonus path
            // runs from there, at the target's x and z, up to the target position.
            Vector3 pos = CameraController.Instance.GetStaticCamera().ViewportToWorldPoint(new Vector3(0f, -0.1f, 0f));
            pos.x = targetPos.x;
            pos.z = targetPos.z;
            bonusInstances = spawner.SpawnBonusPath(pos, new Vector3(targetPos.x, targetPos.y, targetPos.z), 3, CollectableType.DEFAULT);
        }
    }

    void OnCompleteAppearFromBottom()
    {
        // Clearing this makes GetPlayerStagePosition return null.
        targetPosition = null;

        if (holyObj != null) Destroy(holyObj);
        holyObj = null;

        if (bonusInstances != null)
        {
            // Bonus items left on the path are removed once the player has arrived.
            StageController.Instance.GetItemSpawner().DestroyInstances(bonusInstances);
            bonusInstances.Clear();
        }
    }

    public Vector3Null GetPlayerStagePosition()
    {
        if (targetPosition != null && targetPosition.HasValue) return targetPosition;
        return null;
    }

    void ChangeDirection(Vector3 dir)
    {
        if (gunController != null) gunController.direction = dir;
    }

    public void SetGunController(GunController gunCtrl)
    {
        if (gunController != null)
        {
            // The old gun is unsubscribed first, so it can no longer trigger OnGunShoot.
            gunController.onShoot -= OnGunShoot;
        }
        gunController = gunCtrl;
        gunController.onShoot += OnGunShoot;
    }

    void OnGunShoot()
    {
        // Shots fired while an animation is in progress start no new animation.
        if (animationController == null || currentAnimCount > 0) return;
        // Random.value lies in [0,1]: below 0.3 gives PUNCH (30%), below 0.75 gives KICK (45%),
        // otherwise KICK2 (25%). For example, 0.5 picks KICK.
        float chance = UnityEngine.Random.value;
        string name = AnimationType.KICK2.ToString();
        if (chance < 0.3f) name = AnimationType.PUNCH.ToString();
        else if (chance < 0.75f) name = AnimationType.KICK.ToString();
        float time = animationController.PlayAnimation(name, false, true);
        currentAnimCount++;
        // The gun stays paused until the coroutine releases it after half the clip; a 0.8 s clip
        // pauses it for 0.4 s.
        gunController.stopped = true;
        if (comboMode)
        {
        }
        StartCoroutine(OnAnimationCoroutine(name, time / 2f));
    }

    void OnChangeMovementState(MovementStateType type)
    {
        if (animationController == null) return;
        switch(type)
        {
            case MovementStateType.IDLE:
                animationController.PlayAnimation(AnimationType.IDLE, true);
                break;
            case MovementStateType.WALKING:
                animationController.PlayAnimation(AnimationType.WALKING, true);
                break;
            case MovementStateType.RUNNING:
                animationController.PlayAnimation(AnimationType.RUNNING, true);
                break;
        }
    }

    IEnumerator OnAnimationCoroutine(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (gunController != null) gunController.stopped = false;
        currentAnimCount--;
    }

    void OnAnimationFinish(string name)
    {
        // At the end of a clip the gun is released only if no coroutine is still counted as
        // running.
        if (currentAnimCount > 0) return;
        if (gunController != null) gunController.stopped = false;
    }

    void OnChangeMovementDirection(Vector3 dir)
    {
        if (changeGunDirectionByMovement) ChangeDirection(dir);
    }

    void OnDestroy()
    {
        // The global time scale is set back to 1 whenever this player object is destroyed.
        Time.timeScale = 1;
        SkinsManager.Instance.EventChangeSkin -= ChangeSkin;
    }

    public void DestroyPlayer()
    {
        DestroyPlayer(true, true);
    }

    public void DestroyPlayer(bool explode, bool playVoice)
    {
        // When a Target is present it handles the destruction; otherwise the object is destroyed
        // directly.
        if (target != null)
        {
            target.Destroy(explode);
        }
        else Destroy(gameObject);

        if (explode) AudioController.Instance.PlayExplosionSound(Enums.ExplosionType.PLAYER, playVoice);

        // The stage-clear light is removed together with the player.
        if (stageClearHolylight != null) Global.Instance.DestroyHolylight(stageClearHolylight);
    }

    void OnTriggerStay(Collider collisionInfo)
    {
        // Both trigger callbacks share HandleCollision; the dead flag stops repeated handling
        // after death.
        HandleCollision(collisionInfo);
    }

    void OnTriggerEnter(Collider collisionInfo)
    {
        HandleCollision(collisionInfo);
    }

    void HandleCollision(Collider collisionInfo)
    {
        if (dead) return;

        // Lethal outcomes apply only when god mode is off and the target is active; DisablePlayer
        // clears active.
        bool noGodMod = !target.GodModeOn && target.active;
        

        // A Ground-layer collider counts as out of bounds when deathOnGroundCollision is set, or
        // when the collider carries the deathOnGroundWithTag tag.
        bool isOutOfBounds = (deathOnGroundCollision
            || (!string.IsNullOrEmpty(deathOnGroundWithTag) && collisionInfo.transform.gameObject.tag == deathOnGroundWithTag))
            && collisionInfo.transform.gameObject.layer == LayerMask.NameToLayer("Ground");

        bool isDeath = collisionInfo.transform.gameObject.layer == LayerMask.NameToLayer("Death");
        if (isOutOfBounds || isDeath)
        {
            bool sideCollision = false;
            float forceToRight = 0;
            if (isOutOfBounds)
            {
                BoxCollider playerCollider = GetComponent<BoxCollider>();
                BoxCollider tileCollider = collisionInfo as BoxCollider;
                if (playerCollider != null && tileCollider != null)
                {
                    float playerX = playerCollider.transform.position.x;
                    float tileX = tileCollider.transform.position.x;
                    // Half widths are reduced by 0.05 as a margin; a collider of width 1 gives
                    // 0.45.
                    float playerWidthBorder = (playerCollider.size.x / 2f) - 0.05f;
                    float widthBorder = (tileCollider.size.x / 2f) - 0.05f;
                    Tile t = collisionInfo.gameObject.GetComponent<Tile>();
                    // A closed tile always counts as a side hit, and the push sign depends on
                    // which side of the tile's centre the player stands.
                    if (t != null && t.closed) 
                    {
                        sideCollision = true;
                        forceToRight = playerX < tileX ? playerWidthBorder : -playerWidthBorder;
                    }
                    else if (playerX < tileX) 
                    {
                        // This counts as a side hit only when the two boxes are apart on x. Player
                        // x 0 and tile x 1, both with border 0.45, give 0.45 < 0.55, so it is a
                        // side hit with force +0.45. Equal x matches no branch.
                        sideCollision = playerX + playerWidthBorder < tileX - widthBorder;
                        forceToRight = playerWidthBorder;
                    }
                    else if (playerX > tileX) 
                    {
                        sideCollision = tileX + widthBorder < playerX - playerWidthBorder;
                        forceToRight = -playerWidthBorder;
                    }
                }
            }
            // This runs only when movCtrl is not already in a side collision. Its return value
            // decides whether the hit stays a side bump; false falls through to the lethal check.
            if (sideCollision && movCtrl != null && !movCtrl.sideCollision) 
            {
                sideCollision = movCtrl.OnSideCollision(forceToRight);
                AudioController.Instance.PlaySideCollision();
            }
            if (!sideCollision && noGodMod)
            {
                // The helmet absorbs one non-Death hit, grants 0.5 s of god mode and flashes the
                // camera, and the player survives.
                if (!isDeath && helmetOn) 
                {
                    DestroyHelmet();
                    target.ActiveGodMode(0.5f);
                    CameraController.Instance.Flash(0.5f, 0.5f);

                    return;
                }
                GameStateManager.Instance.PlayerDeath();
                // dead is set before KillPlayer, so trigger callbacks that arrive before the
                // object is gone return early.
                dead = true;
                if (playerController != null)
                {
                    if (isDeath)
                    {
                        ExplosionController explCtrl = GetComponent<ExplosionController>();
                        // On the Death layer the explosion prefab is swapped for the bloody one
                        // before the kill runs.
                        if (explCtrl != null) explCtrl.explosionPrefab = bloodyExplosion;
                    }
                    // KillPlayer explodes the player and clears PlayerController's reference;
                    // powerups are reset afterwards.
                    playerController.KillPlayer();
                    PowerupsManager.Instance.ResetPowerups();
                }
            }
        }
    }

    public void DisablePlayer()
    {
        if (movCtrl != null) movCtrl.Disable();
        if (target != null) target.active = false;
    }

    public void EnablePlayer()
    {
        if (movCtrl != null) movCtrl.Enable();
        if (target != null) target.active = true;
        blood.enableEmission = true;
    }

    private float GetScreenWidth()
    {
        // This gives the visible world width: 2 × orthographicSize × aspect, for example 5 × 2 ×
        // 1920/1080 ≈ 17.78.
        return Camera.main.orthographicSize * 2f * Screen.width / Screen.height;
    }

    public void StageClear()
    {
        DisablePlayer();
    
        if (movCtrl != null) movCtrl.ForceMoveToTargetPosition();

        if (movCtrl != null) movCtrl.SetTargetPos(100);

        blood.enableEmission = false;

        Vector3 pos = transform.position;
        // The skull's target is one screen width above the player. The tween waits 1 s, lasts 4 s
        // and calls its start and complete handlers by name.
        pos.y += GetScreenWidth();
        pos.x = transform.position.x;
        pos.z = transform.position.z;

        iTween.MoveTo(skull.gameObject, iTween.Hash("name", "StageClear", "position", pos, "time", 4f, "easetype", iTween.EaseType.easeInOutQuart, "onstarttarget", gameObject, "onstart", "OnStartStageClearCo", "oncompletetarget", gameObject, "oncomplete", "OnCompleteStageClearCo", "delay", 1f));
    }

    public float ChangeStageAnimation(Vector3 startPosition)
    {
        float duration = 1f;
        float delay = 0.05f;
        DisablePlayer();
        iTween.Stop(gameObject);
        blood.enableEmission = false;
        Vector3 pos = transform.position;
        pos.x = startPosition.x;
        transform.position = pos;
        // The shadow's offset is stored and the shadow detached, so it stays behind while the
        // player rises. OnCompleteChangeStage and UpdateStageData reattach it.
        shadowLocalPostion = shadow.transform.localPosition;
        shadow.transform.parent = null;
        pos.y += GetScreenWidth();
        iTween.MoveTo(gameObject, iTween.Hash("name", "ChangeStage", "position", pos, "time", duration, "easetype", iTween.EaseType.easeInSine, "oncompletetarget", gameObject, "oncomplete", "OnCompleteChangeStage", "delay", delay));
        // The total wait for the caller is the delay plus the duration: 0.05 + 1 = 1.05 s.
        return duration + delay;
    }

    void OnCompleteChangeStage()
    {
        skull.transform.localPosition = skullLocalPostion;
        shadow.transform.parent = transform;
    }

    void OnStartStageClearCo()
    {
        stageClearHolylight = Global.Instance.CreateHolyLight(transform, 0f);
        stageClearHolylight.OnDestroyHolylight += OnDestroyHolylight;
        stageClearHolylight.FadeOut(2f, 2f);

        shadow.GetComponent<FadeInOutScript>().FadeOut(3);

        AudioController.Instance.PlayHolyChoir();
    }

    void OnDestroyHolylight()
    {
        // The reference is dropped when the light destroys itself, so DestroyPlayer does not try
        // to destroy it again.
        stageClearHolylight.OnDestroyHolylight -= OnDestroyHolylight;
        stageClearHolylight = null;
    }

    IEnumerator OnCompleteStageClear(float delay)
    {
        yield return new WaitForSeconds(delay);
        DestroyPlayer(true, false);
    }

    void OnCompleteStageClearCo()
    {
    }

    void OnFalling()
    {
        // While flying, falling is never flagged.
        if (isFlying) return;
        falling = true;
    }

    void Update()
    {
        // The shadow is hidden only while the player is both flying and in the air.
        shadow.gameObject.SetActive(!isFlying || !movCtrl.IsOnAir());
        if (isFlying)
        {
            if (movCtrl.IsOnAir())
            {
                if (!isFlyingUsed)
                {
                    isFlyingUsed = true;
                    // On the first takeoff while flying, WaitForScore is called once; the next
                    // landing ends the flight.
                    StageController.Instance.WaitForScore();
                }
            }
            else if (isFlyingUsed)
            {
                StopFlying();
            }
        }
    }

    public void FlyingOn(Powerup jetpack)
    {
        if (isFlying) return;
        jetpackPowerup = jetpack;
        if (flyingAnimation != null)
        {
            flyingAnimation.enabled = true;
            // The flying visual moves by flyingPositionOffset in local space over 0.75 s;
            // StopFlying moves it back to local zero.
            iTween.MoveTo(flyingAnimation.gameObject, iTween.Hash("name", "FlyingMove", "position", flyingAnimation.gameObject.transform.localPosition + flyingPositionOffset, "time", 0.75, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "ignoretimescale", false));
            isFlying = true;
            // While flying, the movement controller is told not to fall.
            movCtrl.allowFalling = false;
        }
    }

    void StopFlying()
    {

        isFlying = false;
        isFlyingUsed = false;
        movCtrl.allowFalling = true;
        HudController.Instance.ShowLocalizedMessage("POWERUP_LOST_MSG", Color.white, 0f, jetpackPowerup.GetLocalizedName().ToUpper());
        if (flyingAnimation != null)
        {
            flyingAnimation.enabled = false;

            iTween.MoveTo(flyingAnimation.gameObject, iTween.Hash("name", "FlyingMove", "position", Vector3.zero, "time", 0.4, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "ignoretimescale", false));
        }
    }

    public void ActiveHelmet(Powerup helmetPowerup)
    {
        this.helmetPowerup = helmetPowerup;
        ActiveHelmet(true);
    }

    void ActiveHelmet(bool active)
    {
        helmetOn = active;
        helmetSprite.gameObject.SetActive(active);
        SetSkinSprite();
    }

    void SetSkinSprite()
    {
        if (currentSkin != null)
        {
            // With the helmet on, the skin's bald sprite is used when it has one; otherwise the
            // normal sprite stays.
            if (helmetOn && currentSkin.baldSprite != null) skinSprite.sprite = currentSkin.baldSprite;
            else skinSprite.sprite = currentSkin.GetSprite();
        }
    }

    void DestroyHelmet()
    {
        helmetExplosion.Explode();
        ActiveHelmet(false);
        StageController.Instance.WaitForScore();
        // helmetPowerup is read here, so it must have been set through ActiveHelmet(Powerup)
        // before the helmet is lost.
        HudController.Instance.ShowLocalizedMessage("POWERUP_LOST_MSG", Color.white, 0.35f, helmetPowerup.GetLocalizedName().ToUpper());
        helmetPowerup = null;
    }

    public void ChangeSkin(Skin skin)
    {
        currentSkin = skin;
        if (skinSprite != null)
        {
            SetSkinSprite();

            if (skin.helmetSprite != null)
            {
                helmetSprite.sprite = skin.helmetSprite;
                Utils.SetLocalPositionFrom2D(helmetSprite.transform, skin.helmetOffset);
            }
            else
            {
                helmetSprite.sprite = SkinsManager.Instance.defaultHelmetSkin;
                Utils.SetLocalPositionFrom2D(helmetSprite.transform, SkinsManager.Instance.defaultHelmetOffset);
            }



            // The offset is added to the default captured in Awake, so repeated skin changes do
            // not add up.
            skinSprite.transform.localPosition = defaultSkinOffset + skin.positionOffset;

            // Whether the flying visual is enabled follows the skin's fly setting.
            if (flyingAnimation != null) flyingAnimation.enabled = skin.fly;
        }
    }

    public void ActivateMagneticPower()
    {
        magneticPower.Activate();
    }

    public void Teleport()
    {
        TimeController.Instance.AnimateTime(0.5f, 0.25f, 0f);
        movCtrl.TeleportRandom();
    }
}
