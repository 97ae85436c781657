/*
 * Spawns the single live player object and holds the links to it: its Target, its instance
 * controller, the camera follow and the current gun. Other code reaches this controller through
 * the static Instance accessor. RestartPlayer removes any existing player without an explosion,
 * then instantiates the prefab at playerPosition as a child of this object. It then subscribes to
 * the new player's energy-zero event and equips a random gun through ChangeGun. The restarting
 * flag is raised around teardown so that OnEvent ignores events fired while the old player is
 * being removed. Most of the remaining methods forward to the current PlayerInstanceController and
 * do nothing, or return 0, when there is none.
 */
using obleren;
using UnityEngine;

public class PlayerController : MonoBehaviour, IEventObserver
{
    public Transform playerPrefab;
    public Transform playerPosition;
    public Transform playerGun;
    public GunProvider gunProvider;
    public CameraController camController;
    public PlayingController playingController;

    /// <summary>
    /// Cached reference filled lazily by Instance; it stays null until the first access.
    /// </summary>
    private static PlayerController _instance = null;
    private PlayerInstanceController playerInstance = null;
    private Target playerTarget = null;
    /// <summary>
    /// True only while RestartPlayer or QuitGame are tearing the player down; OnEvent checks it.
    /// </summary>
    private bool restarting = false;


    public static PlayerController Instance {
        get {
            // The tag lookup runs only while the cache is empty, so later calls reuse the first
            // result.
            if (_instance == null)
            {
                _instance = GameObject.FindGameObjectWithTag("PlayerController").GetComponent<PlayerController>();
            }
            return _instance;
        }
    }

    void Start ()
    {
    }
	
	void Update ()
    {
    }

    public void EnablePlayer()
    {
        if (playerInstance != null) playerInstance.EnablePlayer();
    }

    public void DisablePlayer()
    {
        if (playerInstance != null) playerInstance.DisablePlayer();
    }

    public void RestartPlayer()
    {
        restarting = true;
        // The old player is removed without an explosion before the new one spawns. KillPlayer
        // also nulls playerInstance and playerGun, so the later ChangeGun does not touch the old
        // gun.
        KillPlayer(false);
        if (playerPrefab != null && playerPosition != null)
        {
            // The spawn uses the prefab's own rotation and only the position of playerPosition.
            Transform player = Instantiate(playerPrefab, playerPosition.position, playerPrefab.rotation) as Transform;
            player.parent = transform;
            playerTarget = player.GetComponent<Target>();
            // With this subscription, OnEvent runs when the new player's energy reaches zero.
            playerTarget.AttachObserver(obleren.EventType.ENERGY_ZERO, this);
            playerInstance = player.GetComponent<PlayerInstanceController>();
            // The back-reference lets the instance call KillPlayer when a collision kills it.
            playerInstance.playerController = this;
            if (camController) camController.followTarget = player;
            // ChangeGun must run after playerInstance is assigned, because it positions and
            // parents the gun on that instance.
            ChangeGun();
        }

        restarting = false;
    }

    public void QuitGame()
    {
        restarting = true;
        KillPlayer(false);
        restarting = false;
    }

    public void KillPlayer()
    {
        KillPlayer(true);
    }

    public void KillPlayer(bool explode)
    {
        if (playerInstance != null)
        {
            playerInstance.DestroyPlayer(explode, true);
            playerInstance = null;
            // The gun was parented to the player object, so only the reference is dropped here.
            playerGun = null;
        }
        if (camController) camController.followTarget = null;
    }

    #region IEventObserver implementation

    public void OnEvent (obleren.EventType e, object target, object args)
    {
        // Events raised by the old player during restart or quit teardown are ignored.
        if (restarting) return;
        Debug.Log("GameOver -> Show");
    }

    #endregion

    public void ChangeGun()
    {
        DestroyGun();
        if (gunProvider != null)
        {
            Transform prefab = gunProvider.GetRandomGun();
            // The gun is spawned at the player's position with the player prefab's rotation and
            // parented to the player, so it moves with it.
            playerGun = Instantiate(prefab, playerInstance.transform.position, playerPrefab.rotation) as Transform;
            playerGun.parent = playerInstance.transform;
            // Handing over the GunController lets the instance move its shoot subscription to the
            // new gun.
            playerInstance.SetGunController(playerGun.GetComponent<GunController>());
        }
    }

    void DestroyGun()
    {
        if (playerGun != null)
        {
            Destroy(playerGun.gameObject);
            playerGun = null;
        }
    }

    public void DestroyPlayer()
    {
        // Unlike KillPlayer, this passes no explosion and no voice, and it leaves playerInstance
        // and the camera follow target set.
        if (playerInstance != null) playerInstance.DestroyPlayer(false, false);
    }

    public PlayerInstanceController GetPlayerInstance()
    {
        return playerInstance;
    }

    public void StageClear()
    {
        if (playerInstance != null) playerInstance.StageClear();
    }

    public float ChangeStageAnimation(Vector3 startPosition)
    {
        float time = 0f;
        if (playerInstance != null) time = playerInstance.ChangeStageAnimation(startPosition);
        return time;
    }

    public void UpdateStageData()
    {
        if (playerInstance != null) playerInstance.UpdateStageData();
    }

    public float AppearFromBottom(bool withBonus)
    {
        if (playerInstance != null) return playerInstance.AppearFromBottom(withBonus);
        return 0f;
    }

    public void Teleport()
    {
        if (playerInstance != null) playerInstance.Teleport();
    }

    public void SkipStage()
    {
        if (playingController != null) playingController.SkipStage();
    }
}
