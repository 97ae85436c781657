/*
 * Adds named frame sequences to the UV sprite animator. PlayAnimation swaps the base class's order
 * array and restarts its timing and looping. When a non-looping sequence ends, FinishAnimation
 * reports its name through onAnimationFinished and falls back to the default animation.
 */
using UnityEngine;

public class AnimationUVController : AnimatedTextureUV 
{
	public AnimationType defaulAnimation = AnimationType.IDLE;

	public Sequence[] animations;

	public OnAnimationFinishedDelegate onAnimationFinished;

	private Sequence currentAnim;

	public delegate void OnAnimationFinishedDelegate(string name);

	public override void Start()
	{				
		base.Start();
		if (defaulAnimation != AnimationType.NONE)
		{
			PlayAnimation(defaulAnimation, true);
		}
	}

	public override void Update()
	{
		base.Update();		
	}

	public float PlayAnimation(AnimationType anim, bool pLoop)
	{
		return PlayAnimation (anim, pLoop, false);
	}

	public float PlayAnimation(AnimationType anim, bool pLoop, bool forcePlay)
	{
		return PlayAnimation (anim.ToString(), pLoop, forcePlay);
	}	

	public float PlayAnimation(string name, bool pLoop)
	{
		return PlayAnimation (name, pLoop, false);
	}

	public float PlayAnimation(string name, bool pLoop, bool forcePlay)
	{
		float totalAnimTime = 0;

		// Returns 0 and changes nothing when the same sequence is already set or a one-shot is in
		// progress, unless forcePlay is true.
		if (!forcePlay && currentAnim != null && (name == currentAnim.seqName || !loop))
			return totalAnimTime;

		currentAnim = GetAnimationSeq(name);
		
		if (currentAnim != null)
		{
			order = currentAnim.order;
			_lastIndex = -1;

			currentDelay = delay;
			time = 0;			
			finished = false;
			loop = pLoop;

			if (!loop)
				totalAnimTime = currentAnim.order.Length / (float)_fps;
		}
		return totalAnimTime;
		
	}

	// finish this animation loop
	protected override void FinishAnimation()
	{
		if (onAnimationFinished != null)
		{
			onAnimationFinished(currentAnim.seqName);
		}
		
		base.FinishAnimation();		

		// Cleared before falling back, because the early return in PlayAnimation would otherwise
		// block the default animation while loop is still false.
		currentAnim = null;

		if (defaulAnimation != AnimationType.NONE)
		{
			PlayAnimation(defaulAnimation, true);
		}
		
	}

	private Sequence GetAnimationSeq (string name)
	{

		foreach(Sequence seq in animations)
		{
			if(seq.seqName == name)
			{
				return seq;
			}
		}

		return null;
	}
}
