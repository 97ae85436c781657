using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns an explosion prefab, optionally partway through an animation, then raises
/// onExplosionCompletedEvent.
/// </summary>
public class ExplosionController : MonoBehaviour {

    public delegate void ExplosionCompletedHandler();
    public event ExplosionCompletedHandler onExplosionCompletedEvent;
    
    /// <summary>
    /// The explosion prefab.
    /// </summary>
    public Transform explosionPrefab;

    /// <summary>
    /// Determines if should shake.
    /// </summary>
    public bool shakeCamera;

    /// <summary>
    /// The explosion type.
    /// </summary>
    public Enums.ExplosionType type;

    /// <summary>
    /// Determines if it should play a sound.
    /// </summary>
    public bool playSound;

    public float shakeQ = 1.2f;
    /// <summary>
    /// The positions where the explosion can be shown, chosen by index.
    /// </summary>
    public Transform[] positions;

    public Animation explosionAnimation;

    public Vector3 positionOffset;

    public bool destroyOnFinish = true;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    /// <summary>
    /// Explode at the object's own position.
    /// </summary>
    public void Explode()
    {
        Explode(-1);
    }

    /// <summary>
    /// Shows the explode animation
    /// </summary>
    public IEnumerator ExplodeWithAnimation(int pos)
    {
        CameraController.Instance.HitAnimation();
        explosionAnimation.Play();
        // The prefab appears halfway through the clip, for example 0.4 s into a 0.8 s clip.
        yield return new WaitForSeconds(explosionAnimation.clip.length * 0.5f);
        this.InternalExplode(pos);
    }

    /// <summary>
    /// Explode at the desired position.
    /// </summary>
    /// <param name="pos">Position.</param>
    public void Explode(int pos)
    {
        if (explosionAnimation != null)
        {
            StartCoroutine(ExplodeWithAnimation(pos));
        }
        else
        {
            InternalExplode(pos);
        }
    }

    public float GetExplosionTime()
    {
        // Requires explosionAnimation to be assigned.
        return explosionAnimation.clip.length;
    }

    private void InternalExplode(int pos)
    {
        if (explosionPrefab != null)        
        {
            Vector3 v = transform.position;
            // A negative or out-of-range index falls back to the object's own position.
            // positionOffset applies either way.
            if (pos >= 0 && positions.Length > 0 && pos < positions.Length)
            {
                v = positions[pos].position;
            }
            v += positionOffset;
            PoolManager.Spawn(this.explosionPrefab.gameObject, v, explosionPrefab.rotation);            

            if (shakeCamera && Constants.SHAKE_CAMERA_ON_EXPLOSION)
            {
                GameObject cameraObject = Camera.main.gameObject;
                CameraController cameraController = cameraObject.GetComponent<CameraController>();
                cameraController.ShakeCamera(this.shakeQ);
            }
            if (destroyOnFinish)
            {
                // Unity destroys the object at the end of the frame, so the sound and event below
                // still run.
                UnityEngine.Object.Destroy(gameObject);
            }

            if (playSound)
            {
                AudioController.Instance.PlayExplosionSound(this.type);
            }
        }

        // Fires even when no explosionPrefab is set.
        if (this.onExplosionCompletedEvent != null)
        {
            this.onExplosionCompletedEvent();
        }
    }
}
