using UnityEngine;

/// <summary>
/// Moves the object by an amount given as fractions of the screen (x of its width, y of its height, up is positive),
/// in a time and after a delay of game time, and tells when the movement is completed.
/// </summary>
public class RelativeScreenAnimator : MonoBehaviour
{
	public delegate void AnimCompletedHandler();
	public event AnimCompletedHandler onAnimCompleted;

	public Camera cam;

	private bool moving;
	private Vector3 worldAmount;
	private float time;
	private float delay;
	private float elapsed;
	private float progress;

	public void Init()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		Stop();
	}

	public void MoveBy(Vector3 amount, float time, float delay)
	{
		if (cam == null)
		{
			cam = Camera.main;
		}

		// a movement still running ends where it was going
		if (moving)
		{
			transform.position += worldAmount * (1f - progress);
		}

		float depth = cam.WorldToViewportPoint(transform.position).z;
		Vector3 origin = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, depth));
		worldAmount = cam.ViewportToWorldPoint(new Vector3(0.5f + amount.x, 0.5f + amount.y, depth)) - origin;

		this.time = time;
		this.delay = delay;
		elapsed = 0;
		progress = 0;
		moving = true;
	}

	public void Stop()
	{
		moving = false;
	}

	void Update()
	{
		if (!moving)
		{
			return;
		}

		float dt = TimeController.Instance.DeltaTime;
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0)
			{
				return;
			}
			dt = -delay;
			delay = 0;
		}

		elapsed += dt;
		float p = time > 0 ? Mathf.Min(1f, elapsed / time) : 1f;
		transform.position += worldAmount * (p - progress);
		progress = p;

		if (p >= 1f)
		{
			moving = false;
			if (onAnimCompleted != null)
			{
				onAnimCompleted();
			}
		}
	}
}
