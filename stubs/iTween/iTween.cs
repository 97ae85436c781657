// Stand-in for iTween, the tween library of the Unity Asset Store (not its code): each static call
// adds one iTween component to the target GameObject; it waits "delay", then moves its value over
// "time" (or at "speed") with the ease and loop type asked, on scaled time or, with
// "ignoretimescale", on unscaled time, and sends onstart/onupdate/oncomplete by name (SendMessage)
// to their targets (the tween's own GameObject unless "...target" says otherwise). A new tween of
// the same kind (move, scale, rotate, color, shake) replaces the one running on that GameObject when
// it starts; ValueTo tweens run side by side. Only the calls, hash keys and names the game uses.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutExpo, // used when no "easetype" is given
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeInSine,
		easeInOutSine,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInBounce
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	public enum NamedValueColor
	{
		_TintColor
	}

	private enum Kind { Move, MoveBy, Scale, Rotate, RotateAdd, Value, Color, Fade, Shake }

	private enum ValueKind { Float, Vector3, Color }

	private Kind kind;
	private Hashtable args;
	private string tweenName;
	private float delay;
	private float time;
	private float elapsed;
	private EaseType easeType;
	private LoopType loopType;
	private bool ignoreTimeScale;
	private bool isLocal;
	private bool started;
	private bool stopped;
	private bool reverse;

	// what moves: a Vector3 (position, scale, angles, shake amount, ValueTo), a float or a Color
	private ValueKind valueKind;
	private Vector3 fromVector;
	private Vector3 toVector;
	private float fromFloat;
	private float toFloat;
	private Color fromColor;
	private Color toColor;
	private Renderer[] renderers;
	private Color[] fromColors;
	private Color[] toColors;
	private string colorName;
	private float currentFraction;

	#region Static calls

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveBy, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args);
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, Kind.RotateAdd, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Color, args);
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Fade, args);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Shake, args);
	}

	// Stops every tween on target.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish();
		}
	}

	// Stops every tween on target and, with includechildren, on all its children.
	public static void Stop(GameObject target, bool includechildren)
	{
		if (!includechildren)
		{
			Stop(target);
			return;
		}
		foreach (iTween tween in target.GetComponentsInChildren<iTween>(true))
		{
			tween.Finish();
		}
	}

	// Stops the tweens on target that were given this "name".
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.tweenName == name)
			{
				tween.Finish();
			}
		}
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.tweenName = args.Contains("name") ? (string)args["name"] : null;
		tween.delay = GetFloat(args, "delay", 0f);
		tween.time = GetFloat(args, "time", 1f);
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.ignoreTimeScale = GetBool(args, "ignoretimescale", false);
		tween.isLocal = GetBool(args, "islocal", false);
	}

	#endregion

	#region Frames

	private void Update()
	{
		if (stopped)
		{
			return;
		}

		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!started)
		{
			delay -= dt;
			if (delay > 0)
			{
				return;
			}
			dt = -delay;
			Begin();
			if (stopped)
			{
				return;
			}
		}

		elapsed += dt;

		if (time <= 0 || (elapsed >= time && loopType == LoopType.none))
		{
			Apply(reverse ? 0f : 1f);
			SendUpdate();
			Finish();
			Send("oncomplete", null);
			return;
		}

		while (elapsed >= time)
		{
			elapsed -= time;
			if (loopType == LoopType.pingPong)
			{
				reverse = !reverse;
			}
		}

		float t = elapsed / time;
		Apply(Ease(easeType, reverse ? 1f - t : t));
		SendUpdate();
	}

	// The tween starts once its delay is over: it takes its values from where the object is now.
	private void Begin()
	{
		started = true;

		if (kind != Kind.Value)
		{
			foreach (iTween other in GetComponents<iTween>())
			{
				if (other != this && other.started && !other.stopped && Group(other.kind) == Group(kind))
				{
					other.Finish();
				}
			}
		}

		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				fromVector = isLocal ? tr.localPosition : tr.position;
				toVector = TargetVector("position", fromVector);
				break;
			case Kind.MoveBy:
				fromVector = tr.position;
				toVector = fromVector + tr.rotation * (Vector3)args["amount"];
				break;
			case Kind.Scale:
				fromVector = tr.localScale;
				toVector = TargetVector("scale", fromVector);
				break;
			case Kind.Rotate:
				fromVector = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				toVector = TargetVector("rotation", fromVector);
				toVector = new Vector3(fromVector.x + DeltaAngle(fromVector.x, toVector.x),
					fromVector.y + DeltaAngle(fromVector.y, toVector.y),
					fromVector.z + DeltaAngle(fromVector.z, toVector.z));
				break;
			case Kind.RotateAdd:
				fromVector = tr.localEulerAngles;
				toVector = fromVector + TargetVector("amount", Vector3.zero);
				break;
			case Kind.Shake:
				fromVector = isLocal ? tr.localPosition : tr.position;
				toVector = (Vector3)args["amount"];
				break;
			case Kind.Value:
				BeginValue();
				break;
			case Kind.Color:
			case Kind.Fade:
				BeginColor();
				break;
		}

		if (args.Contains("speed") && !args.Contains("time"))
		{
			float speed = GetFloat(args, "speed", 1f);
			float distance = valueKind == ValueKind.Float ? Mathf.Abs(toFloat - fromFloat) : (toVector - fromVector).magnitude;
			time = distance / speed;
		}

		Send("onstart", null);
	}

	private void BeginValue()
	{
		object from = args["from"];
		object to = args["to"];
		if (from is Vector3)
		{
			valueKind = ValueKind.Vector3;
			fromVector = (Vector3)from;
			toVector = (Vector3)to;
		}
		else if (from is Color)
		{
			valueKind = ValueKind.Color;
			fromColor = (Color)from;
			toColor = (Color)to;
		}
		else
		{
			valueKind = ValueKind.Float;
			fromFloat = Convert.ToSingle(from);
			toFloat = Convert.ToSingle(to);
		}
	}

	// ColorTo and FadeTo work on the named colour of the materials of the object's renderers,
	// and of its children's unless "includechildren" is false.
	private void BeginColor()
	{
		colorName = args.Contains("namedcolorvalue") ? args["namedcolorvalue"].ToString() : "_Color";
		if (GetBool(args, "includechildren", true))
		{
			renderers = GetComponentsInChildren<Renderer>();
		}
		else
		{
			Renderer own = GetComponent<Renderer>();
			renderers = own != null ? new Renderer[] { own } : new Renderer[0];
		}

		fromColors = new Color[renderers.Length];
		toColors = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			Color c = renderers[i].material.GetColor(colorName);
			fromColors[i] = c;
			if (kind == Kind.Fade)
			{
				toColors[i] = new Color(c.r, c.g, c.b, GetFloat(args, "alpha", 0f));
			}
			else
			{
				toColors[i] = (Color)args["color"];
			}
		}
	}

	// Sets the tweened value at eased fraction e of the way (e may leave 0..1 with back eases).
	private void Apply(float e)
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				if (isLocal)
				{
					tr.localPosition = LerpVector(e);
				}
				else
				{
					tr.position = LerpVector(e);
				}
				break;
			case Kind.MoveBy:
				tr.position = LerpVector(e);
				break;
			case Kind.Scale:
				tr.localScale = LerpVector(e);
				break;
			case Kind.Rotate:
				if (isLocal)
				{
					tr.localEulerAngles = LerpVector(e);
				}
				else
				{
					tr.eulerAngles = LerpVector(e);
				}
				break;
			case Kind.RotateAdd:
				tr.localEulerAngles = LerpVector(e);
				break;
			case Kind.Shake:
				Vector3 offset = Vector3.zero;
				if (elapsed < time)
				{
					// the shake dies away over its time; at the end the object is back where it was
					float left = 1f - elapsed / time;
					offset = new Vector3(UnityEngine.Random.Range(-toVector.x, toVector.x),
						UnityEngine.Random.Range(-toVector.y, toVector.y),
						UnityEngine.Random.Range(-toVector.z, toVector.z)) * left;
				}
				if (isLocal)
				{
					tr.localPosition = fromVector + offset;
				}
				else
				{
					tr.position = fromVector + offset;
				}
				break;
			case Kind.Color:
			case Kind.Fade:
				for (int i = 0; i < renderers.Length; i++)
				{
					renderers[i].material.SetColor(colorName, LerpColor(fromColors[i], toColors[i], e));
				}
				break;
		}
		currentFraction = e;
	}

	private object CurrentValue()
	{
		switch (valueKind)
		{
			case ValueKind.Vector3:
				return LerpVector(currentFraction);
			case ValueKind.Color:
				return LerpColor(fromColor, toColor, currentFraction);
			default:
				return fromFloat + (toFloat - fromFloat) * currentFraction;
		}
	}

	private void SendUpdate()
	{
		Send("onupdate", kind == Kind.Value ? CurrentValue() : null);
	}

	// Sends the callback "key" by name to its target: value, or else "keyparams", or nothing.
	private void Send(string key, object value)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject target = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		object param = value ?? args[key + "params"];
		if (param != null)
		{
			target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Finish()
	{
		if (stopped)
		{
			return;
		}
		stopped = true;
		Destroy(this);
	}

	#endregion

	#region Values

	// The Vector3 key when given; else the single axes "x", "y", "z" over the current value.
	private Vector3 TargetVector(string key, Vector3 current)
	{
		if (args.Contains(key))
		{
			return (Vector3)args[key];
		}
		Vector3 v = current;
		if (args.Contains("x"))
		{
			v.x = GetFloat(args, "x", 0f);
		}
		if (args.Contains("y"))
		{
			v.y = GetFloat(args, "y", 0f);
		}
		if (args.Contains("z"))
		{
			v.z = GetFloat(args, "z", 0f);
		}
		return v;
	}

	private Vector3 LerpVector(float e)
	{
		return fromVector + (toVector - fromVector) * e;
	}

	private static Color LerpColor(Color a, Color b, float e)
	{
		return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
	}

	private static float DeltaAngle(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f)
		{
			d -= 360f;
		}
		else if (d < -180f)
		{
			d += 360f;
		}
		return d;
	}

	private static int Group(Kind k)
	{
		switch (k)
		{
			case Kind.MoveBy:
				return (int)Kind.Move;
			case Kind.RotateAdd:
				return (int)Kind.Rotate;
			case Kind.Fade:
				return (int)Kind.Color;
			default:
				return (int)k;
		}
	}

	private static float GetFloat(Hashtable args, string key, float defaultValue)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	private static bool GetBool(Hashtable args, string key, bool defaultValue)
	{
		return args.Contains(key) ? Convert.ToBoolean(args[key]) : defaultValue;
	}

	// The eased fraction for t in 0..1.
	private static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		const float s2 = s * 1.525f;
		switch (type)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic:
				return t * t * t;
			case EaseType.easeOutQuart:
				return 1f - Pow(1f - t, 4);
			case EaseType.easeInOutQuart:
				return t < 0.5f ? 8f * Pow(t, 4) : 1f - 8f * Pow(1f - t, 4);
			case EaseType.easeInQuint:
				return Pow(t, 5);
			case EaseType.easeInSine:
				return 1f - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.easeInOutSine:
				return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
			case EaseType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack:
				float u = t - 1f;
				return 1f + u * u * ((s + 1f) * u + s);
			case EaseType.easeInOutBack:
				if (t < 0.5f)
				{
					float a = 2f * t;
					return a * a * ((s2 + 1f) * a - s2) / 2f;
				}
				float b = 2f * t - 2f;
				return (b * b * ((s2 + 1f) * b + s2) + 2f) / 2f;
			case EaseType.easeInBounce:
				return 1f - BounceOut(1f - t);
			default: // easeOutExpo
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}

	private static float BounceOut(float t)
	{
		const float n = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d)
		{
			return n * t * t;
		}
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return n * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return n * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}

	private static float Pow(float x, int n)
	{
		return (float)Math.Pow(x, n);
	}

	#endregion
}
