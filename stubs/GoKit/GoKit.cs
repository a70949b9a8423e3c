// Stand-in for the GoKit tween library: not GoKit's code. Tweens run on the stand-in engine's frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only three of GoKit's ease types exist here, and GoUpdateType below keeps only Update and
/// FixedUpdate of GoKit's update types.
/// </summary>
public enum GoEaseType
{
	Linear,
	BounceOut,
	ExpoIn
}

public enum GoUpdateType
{
	Update,
	FixedUpdate
}

public enum GoShakeType
{
	Position
}

public class Go : MonoBehaviour
{
	private static Go instance;
	private List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (null == instance)
		{
			GameObject go = new GameObject("GoKit");
			instance = go.AddComponent<Go>();
			DontDestroyOnLoad(go);
		}
		GoTween tween = new GoTween(target, duration, config);
		instance.tweens.Add(tween);
		return tween;
	}

	/// Removes the target's tweens; a killed tween never completes.
	public static void killAllTweensWithTarget(object target)
	{
		if (null != instance)
		{
			instance.tweens.RemoveAll(t => t.target == target);
		}
	}

	void Update()
	{
		advance(GoUpdateType.Update, Time.deltaTime);
	}

	void FixedUpdate()
	{
		advance(GoUpdateType.FixedUpdate, Time.fixedDeltaTime);
	}

	void advance(GoUpdateType type, float dt)
	{
		foreach (GoTween tween in tweens.ToArray())
		{
			UnityEngine.Object obj = tween.target as UnityEngine.Object;
			if (!ReferenceEquals(obj, null) && null == obj)
			{
				tweens.Remove(tween);
			}
			else if (tween.config.updateType == type && tweens.Contains(tween) && tween.advance(dt))
			{
				tweens.Remove(tween);
				tween.complete();
			}
		}
	}
}

public class GoTweenConfig
{
	internal List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal GoUpdateType updateType = GoUpdateType.Update;

	public GoTweenConfig scale(Vector3 endValue)
	{
		return vectorProp(t => t.localScale, (t, v) => t.localScale = v, endValue);
	}

	public GoTweenConfig position(Vector3 endValue)
	{
		return vectorProp(t => t.position, (t, v) => t.position = v, endValue);
	}

	private GoTweenConfig vectorProp(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 endValue)
	{
		properties.Add(target =>
		{
			Transform t = (Transform)target;
			Vector3 start = get(t);
			return p => set(t, start + (endValue - start) * p);
		});
		return this;
	}

	/// A float field or property of the target, by name.
	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		properties.Add(target =>
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			FieldInfo field = target.GetType().GetField(propertyName, flags);
			PropertyInfo prop = target.GetType().GetProperty(propertyName, flags);
			float start = Convert.ToSingle(null != field ? field.GetValue(target) : prop.GetValue(target));
			return p =>
			{
				object value = start + (endValue - start) * p;
				if (null != field)
				{
					field.SetValue(target, value);
				}
				else
				{
					prop.SetValue(target, value);
				}
			};
		});
		return this;
	}

	/// Random offsets of the position, up to the magnitude and dying away; undone at the end.
	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod = 1, bool useLocalProperties = false)
	{
		properties.Add(target =>
		{
			Transform t = (Transform)target;
			Vector3 origin = useLocalProperties ? t.localPosition : t.position;
			int frame = 0;
			return p =>
			{
				Vector3 pos = origin;
				if (p < 1 && frame++ % frameMod == 0)
				{
					float left = 1 - p;
					pos = origin + new Vector3(UnityEngine.Random.Range(-1f, 1f) * shakeMagnitude.x, UnityEngine.Random.Range(-1f, 1f) * shakeMagnitude.y, UnityEngine.Random.Range(-1f, 1f) * shakeMagnitude.z) * left;
				}
				else if (p < 1)
				{
					return;
				}
				if (useLocalProperties)
				{
					t.localPosition = pos;
				}
				else
				{
					t.position = pos;
				}
			};
		});
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig setUpdateType(GoUpdateType updateType)
	{
		this.updateType = updateType;
		return this;
	}
}

public class AbstractGoTween
{
	private Action<AbstractGoTween> onComplete;

	/// Called once, when the tween ends.
	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		this.onComplete = onComplete;
	}

	internal void complete()
	{
		if (null != onComplete)
		{
			onComplete(this);
		}
	}
}

public class GoTween : AbstractGoTween
{
	internal readonly object target;
	internal readonly GoTweenConfig config;
	private readonly float duration;
	private float elapsed;
	private List<Action<float>> setters;

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	/// Moves the tween on; true when it has ended.
	internal bool advance(float dt)
	{
		if (null == setters)
		{
			setters = config.properties.ConvertAll(make => make(target));
		}
		elapsed += dt;
		float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
		float p = t >= 1 ? 1 : ease(config.easeType, t);
		foreach (Action<float> set in setters)
		{
			set(p);
		}
		return t >= 1;
	}

	static float ease(GoEaseType type, float t)
	{
		switch (type)
		{
		case GoEaseType.ExpoIn:
			return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
		case GoEaseType.BounceOut:
			if (t < 1 / 2.75f)
				return 7.5625f * t * t;
			if (t < 2 / 2.75f)
				return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
			if (t < 2.5f / 2.75f)
				return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
			return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
		default:
			return t;
		}
	}
}
