using UnityEngine;

/// <summary>
/// Controls the way game time is handled
/// </summary>
public class TimeController : MonoBehaviour
{
	private static TimeController instance;

	/// <summary>
	/// The default time scale. Set to 1 for normal speed.
	/// </summary>
	public		float 		defaultScale 	= 1;
	/// <summary>
	/// The maximum time scale.
	/// </summary>
	public		float 		maxScale 		= 3;
	/// <summary>
	/// Determines how much the timeScale will be increased by the controller
	/// </summary>
	public		float		speedUp 		= 0;
	/// <summary>
	/// If set to true, the Unity Time.timeScale is altered directly.
	/// </summary>
	public		bool		scaleOnRealTime = false;

	public 		delegate 	void OnPauseChangeHandler (bool paused);
	public 		event 		OnPauseChangeHandler onPauseChange;

	private		float		prevRealTime;
	private 	float 		currentRealTime;
	private 	float		_scale;
	private		bool		_paused;

	private TimeController()
	{
		Paused = false;
		Scale = defaultScale;
	}

	/// <summary>
	/// Singleton instance.
	/// </summary>
	public static TimeController Instance
	{
		get
		{
			// Lazily finds the object tagged "TimeController". This throws if no such object or
			// component exists.
			if (instance == null) 
				instance = (TimeController)GameObject.FindGameObjectWithTag("TimeController").GetComponent(typeof(TimeController));
			return instance;
		}
	}

	/// <summary>
	/// Reset the time scale to the default scale.
	/// </summary>
	public void ResetTimeScale()
	{
		if (!Paused)
			Scale = defaultScale;
	}

	/// <summary>
	/// Sets the time scale of Unity.
	/// </summary>
	/// <value>The time scale.</value>
	public float Scale
	{
		// The scale lives in Unity's Time.timeScale or in _scale, depending on scaleOnRealTime.
		get {
			if (scaleOnRealTime)
				return Time.timeScale;
		
			return _scale;
		}
		set {
			if (scaleOnRealTime) Time.timeScale = value;
			else _scale = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the game time is paused. When paused the time scale is always set
	/// to 0.
	/// </summary>
	/// <value><c>true</c> if paused; otherwise, <c>false</c>.</value>
	public bool Paused 
	{
		get {
			return _paused;
		}
		set {
			// Fires only on a real change, and before _paused is updated, so handlers see the old
			// value.
			if (_paused != value && onPauseChange != null)
				onPauseChange(value);
			
			_paused = value;
			if(scaleOnRealTime)
			{
				if (_paused)
					Time.timeScale = 0;
				else Time.timeScale = defaultScale;
			}
		}
	}
	
	/// <summary>
	/// The amount of time between updates that should be used to calculate positions if the controller is controlling time.
	/// </summary>
	public float DeltaTime {
		get {
			if (Paused)
				return 0;
				
			// In real-time mode Time.deltaTime already includes timeScale, so it is not multiplied
			// again. At scale 2 with a raw 0.016 s frame, both modes give 0.032.
			return scaleOnRealTime ? Time.deltaTime : (Time.deltaTime * Scale);
		}
	}

	/// <summary>
	/// Gets the delta time on seconds. This method always returns the time elped in seconds between 
	/// Update calls.
	/// </summary>
	/// <value>The real delta time.</value>
	public float RealDeltaTime {
		get {
			// prevRealTime starts at 0, so the first frame reports the whole time since startup.
			return currentRealTime - prevRealTime;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the time scale should increase.
	/// </summary>
	/// <value><c>true</c> if speed up enabled; otherwise, <c>false</c>.</value>
	public bool SpeedUpEnabled {
		get; set;
	}

	public void Reset() {
		Scale = defaultScale;
	}

	public void Update() {
		prevRealTime = currentRealTime;
		currentRealTime = Time.realtimeSinceStartup;
		
		if (Paused)
			return;

		if (SpeedUpEnabled) {
			// With speedUp 0.5, two seconds of play add 1, capped at maxScale.
			Scale += speedUp * Time.deltaTime;
			if (Scale > maxScale) Scale = maxScale;
		}
	}

	/// <summary>
	/// A negative fromScale means start at 0.2. The tween drives Time.timeScale in either mode, and
	/// it ignores time scale so it still advances when the scale is low.
	/// </summary>
	public void AnimateTime(float time, float fromScale = -1, float delay = 0) {
		if (fromScale < 0)
			fromScale = 0.2f;
		Time.timeScale = fromScale;

		iTween.StopByName(gameObject, "TimeAnimation");
		iTween.ValueTo(gameObject, iTween.Hash("name", "TimeAnimation", "from", Time.timeScale, "to", defaultScale, "time", time, "onupdate", "OnUpdateTimeAnimation", "onupdatetarget", gameObject, "oncomplete", "OnCompleteTimeAnimation", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInCubic, "ignoretimescale", true, "delay", delay));
	}

	#region Animation Callbacks

	void OnUpdateTimeAnimation(float val) {
		Time.timeScale = val;
	}

	void OnCompleteTimeAnimation() {
		Time.timeScale = defaultScale;
	}

	#endregion

}
