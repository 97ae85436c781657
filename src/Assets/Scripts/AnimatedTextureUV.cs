using UnityEngine;


/// <summary>
/// Plays a sprite sheet of _uvTieX columns by _uvTieY rows by changing the main texture's offset
/// and scale.
/// </summary>
public class AnimatedTextureUV : MonoBehaviour
{
	public int _uvTieX = 1;
	public int _uvTieY = 1;

	//number of frames we have of animation. Goes by order of left to right until it completes a row and then moves to the next row
	public int numFrames;

	//How many frames per second our texture goes through
	public int _fps = 10;

	//initial delay when the animation goes from IDLE to other
	public float delay = 2f;
	//are we looping. Default TRUE
	public bool loop = true;

	public bool destroyOnFinish;


	//Order of the sprites: if there is anything here it will play that way.
	public int[] order;

	protected int _lastIndex = -1;
	protected bool finished;
	private Vector2 _size;
	private Renderer _myRenderer;

	protected float currentDelay;
	protected float time;
	
	public virtual void Start()
	{
		// Example: a 4x2 sheet gives a tile size of (0.25, 0.5).
		_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
		_myRenderer = GetComponent<Renderer>();
		// Disabling the component stops Update, which needs the renderer.
		if (_myRenderer == null)
			enabled = false;

		// if numFrames is not set, use every frame of the sheet
		if (numFrames == 0)
		{
			numFrames = _uvTieX * _uvTieY;
		}

		currentDelay = delay;
		finished = false;		
	}

	public virtual void Update()
	{
		// after the animation is finished no need to keep calculating values
		if (finished)
			return;

		currentDelay -= TimeController.Instance.DeltaTime;

		//index of the current sprite
		int index = 0;
		// Until the delay has run out, the first frame of order, or frame 0, is shown.
		if (order != null && order.Length > 0)
			index = order[0];

		//finished wait-up period, we start counting...
		if (currentDelay <= 0)
		{
			time += TimeController.Instance.DeltaTime;

			//if we are using order from the inspector
			if (order.Length > 0)
			{
				// Example: with _fps 10 and time 0.35 the step is 3, so the frame shown is order[3
				// % order.Length].
				index = (int) (time * _fps) % order.Length;
				index = order[index];
			}
			//if we go from left to right in each row ...
			else
			{
				index = (int) (time * _fps) % numFrames;
			}
		}

		//if it is a new index we change the uv for scroll
		if (index != _lastIndex)
		{
			int u = index % _uvTieX;
			int v = index / _uvTieX;
			// UV y grows upward, so row 0 sits at 1 - size.y. Example: on a 4x2 sheet, index 5
			// gives u 1 and v 1, so the offset is (0.25, 0).
			Vector2 offset = new Vector2(u * _size.x, (1.0f - _size.y) - v * _size.y);

			_myRenderer.material.SetTextureOffset("_MainTex", offset);
			_myRenderer.material.SetTextureScale("_MainTex", _size);

			_lastIndex = index;
		}

		// if we use the order pattern and the index is equal or greater than the length of the array
		// OR if we don't use order but the total time is greater or equal than the total amount of frames
		bool toFinish = (order.Length > 0 && time * _fps >= order.Length) || (order.Length <= 0 && time * _fps >= numFrames);
		if (toFinish)
		{
			currentDelay = delay;
			time = 0;

			if (!loop)
			{
				FinishAnimation();
				if (destroyOnFinish)
					Destroy(gameObject);
			}

		}

	}

	// finish this animation loop
	protected virtual void FinishAnimation()
	{

		finished = true;

	}
}
