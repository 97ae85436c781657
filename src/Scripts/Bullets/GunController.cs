/*
 * Spawns a bullet from bulletPrefab at the gun's position and rotation. Shooting happens either on
 * a shoot button press, when handleInput is set and the gun is not stopped, or on a direct Shoot
 * call, and onShoot is invoked after each spawn.
 */
using UnityEngine;
using AlneRio.Spawner;
   
public class GunController : MonoBehaviour {

    public delegate void OnShootDelegate();

    /// <summary>
    /// Called when the gun shots
    /// </summary>
    public OnShootDelegate onShoot;
    public Transform bulletPrefab;
    public bool bulletsAsChilds = false;
    public bool stopped = false;
    public Vector3 direction = Vector3.zero;
    public bool handleInput = true;

    private string buttonShoot = Constants.BUTTON_SHOOT;

    private InstanceProvider instanceProvider;

    void Update ()
    {
        if (this.stopped)
        {
            return;
        }

        // GetButtonDown is true only in the frame the button goes down, so holding it fires once.
        if (this.handleInput && Input.GetButtonDown (this.buttonShoot))
        {
            this.Shoot();            
        }
    }

    public void Shoot()
    {
        SpawnBullet();
        if(onShoot != null)
        {
            onShoot();
        }
    }

    /// <summary>
    /// Spawns the bullet.
    /// </summary>
    /// <returns>The bullet.</returns>
    protected virtual Transform SpawnBullet()
    {
        Transform t = InstanceManager.Spawn(this.bulletPrefab, this.transform.position, this.transform.rotation);
        Bullet bullet = t.GetComponent<Bullet>();
        // A zero direction leaves the bullet's own direction unchanged.
        if(bullet != null && this.direction != Vector3.zero)
        {
            bullet.SetDirection(this.direction);
        }

        if(this.bulletsAsChilds)
        {
            // Parented bullets move along with the gun.
            t.parent = this.transform;
        }
        
        return t;
    }
}
