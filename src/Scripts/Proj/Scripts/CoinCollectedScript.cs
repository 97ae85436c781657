/*
 * Flies one coin from a world position into the HUD coin icon and credits it on arrival. GiveCoins
 * spawns one pooled coin per unit. PlayAnimation converts the points into HUD-camera space and
 * moves the coin upward; its visual is hidden until that tween starts. When the move ends, the
 * coin reparents to the icon and tweens to the icon's local origin. OnLastMovementCompleted then
 * adds the coin and returns the object to the pool.
 */
using UnityEngine;

public class CoinCollectedScript : MonoBehaviour {

    public int coinsAmount;
    public GameObject coin;

    Vector3 initialPosition;

    public Vector3 initialMovement = new Vector3(0, 15, 0);
    public float initialMovementTime = 0.5f;
    public iTween.EaseType initialMovementEase = iTween.EaseType.easeOutBack;

    public float lastMovementDelay = 0.5f;
    public float lastMovementTime = 0.5f;
    public iTween.EaseType lastMovementEase = iTween.EaseType.easeOutQuad;

	void Awake () {
        initialPosition = transform.position;
	}

    /// <summary>
    /// Maps a world point through the main camera's viewport into the HUD camera's world space, so
    /// the coin appears at the same screen spot on the HUD.
    /// </summary>
    Vector3 ConvertToHudPosition(Vector3 pos)
    {
        pos = Camera.main.WorldToViewportPoint(pos);
        pos = HudController.Instance.hudCamera.ViewportToWorldPoint(pos);
        return pos;
    }

    public void PlayAnimation(Vector3 pos, float delay)
    {

        coin.gameObject.SetActive(false);

        // A fixed depth is set before conversion, so the viewport mapping does not depend on the
        // caller's z.
        pos.z = 2;

        Vector3 pointAbove = ConvertToHudPosition(pos + initialMovement);
        pos = ConvertToHudPosition(pos);

        // The flight starts halfway between the screen point and the point above it.
        transform.position = pos + (pointAbove - pos) * 0.5f;


        // Pooled objects can be reused mid-flight, so any running tween is stopped first.
        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash(
            new object[]{"name", "MoveToSelected",
            "position", pointAbove,
            "time", initialMovementTime,
            "delay", delay,
            "easetype", initialMovementEase,

            "onstart", "OnInitialMovementStarted" ,
            "onstarttarget", gameObject,
            
            "oncomplete", "OnInitialMovementCompleted" ,
            "oncompletetarget", gameObject}));
    }

    void OnInitialMovementStarted()
    {
        coin.gameObject.SetActive(true);
    }

    void OnInitialMovementCompleted()
    {
        Vector3 pos = transform.position;
        // Moves the coin forward in z before reparenting, keeping that depth through the local
        // move.
        pos.z = -20;
        transform.position = pos;

        transform.SetParent(HudController.Instance.coinsIcon.transform, true);

        iTween.MoveTo(gameObject, iTween.Hash(
            new object[]{"name", "MoveToSelected",
            "position", new Vector3(0, 0, transform.position.z),
            "islocal", true,
            "time", lastMovementTime,
            "delay", lastMovementDelay,
            "easetype", lastMovementEase,

            "oncomplete", "OnLastMovementCompleted" ,
            "oncompletetarget", gameObject}));

    }

    void OnLastMovementCompleted()
    {
        transform.SetParent(null);
        GameStateManager.Instance.AddCoins(coinsAmount);
        PoolManager.ReturnToPoolOrDestroy(gameObject);
    }

    /// <summary>
    /// Each coin credits 1, with start delays growing by 0.1 s. For example, amount 3 gives delays
    /// 0, 0.1 and 0.2. Zero or negative amounts spawn nothing.
    /// </summary>
    public static void GiveCoins(int amount, Vector3 position)
    {
        float initDelay = 0;
        float stepDelay = 0.1f;

        for (int i = 0; i < amount; i++)
        {
            GameObject temp = PoolManager.Spawn(Global.Instance.coinCollectedPrefab);
            CoinCollectedScript ccs = temp.GetComponent<CoinCollectedScript>();
            ccs.coinsAmount = 1;
            ccs.PlayAnimation(position, initDelay);
            initDelay += stepDelay;
        }
    }
}
