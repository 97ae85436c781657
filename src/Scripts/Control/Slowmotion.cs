using UnityEngine;

/// <summary>
/// Slows game time for as long as this object exists. Destroying it resets time.
/// </summary>
public class Slowmotion : MonoBehaviour
{
    public float timeScale = 0.5f;
    
    // Use this for initialization
    void Start ()
    {          
        TimeController.Instance.Scale = this.timeScale;    
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

    void OnDestroy()
    {
        TimeController.Instance.Reset();
    }
}
