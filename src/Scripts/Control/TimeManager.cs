/*
 * A scene singleton, found by the tag TimeManager, that provides a pausable, scaled delta.
 * GetDeltaTime returns Scale times Time.deltaTime, or 0 while paused. Update adds that delta to
 * CurrentTime and raises Scale by speedUp per second.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {

    private static TimeManager instance;
    private bool _paused = false;
    private float defaultTimeScale = 1.0f;
    public float speedUp;

	private TimeManager()
    {
        Paused = false;
    }

    public static TimeManager Instance
    {
        get
        {            
            if(instance == null)
            {
                // The first access sets Scale to 1 and records Unity's current timeScale as the
                // default.
                instance = (TimeManager) GameObject.FindGameObjectWithTag("TimeManager").GetComponent(typeof(TimeManager));
                instance.Scale = 1f;
                instance.defaultTimeScale = Time.timeScale;
            }

            return instance;
        }
    }

    public bool Paused
    {
        get
        {
            return _paused;
        }
        // On an actual change of state, Time.timeScale is restored to the default; setting the
        // same value leaves it alone.
        set
        {
            // si pauso o si despauso
            if ((!_paused && value) ||(_paused && !value) )
            {
                // reestablece el tiempo original del juego
                Time.timeScale = this.defaultTimeScale;
            }

            _paused = value;
        }
    }

    public float Scale
    {
        get;
        set;
    }

    public float CurrentTime
    {
        get;
        set;
    }

    public float GetDeltaTime()
    {
        if(Paused)
        {
            return 0;
        }

        return Scale * Time.deltaTime;   
    }    

    public void Update()
    {
        if (Paused)
        {
            return;
        }

        this.CurrentTime += GetDeltaTime();

        // Scale grows only while unpaused; speedUp 0.1 adds 1 to Scale over 10 seconds.
        Scale += speedUp * Time.deltaTime;
    }

    public float DefaultTimeScale
    {
        get
        {
            return this.defaultTimeScale;
        }
    }
}
