// Stand-in for Uween: tween components that Add reuses or adds, interpolated each frame, then OnComplete/Then callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UweenCallbacks
{
	internal List<Action<Uween>> list = new List<Action<Uween>>();
	public static UweenEvent operator +(UweenCallbacks e, Action<Uween> cb) { e.list.Add(cb); return (UweenEvent)e; }
}

public class UweenEvent : UweenCallbacks
{
	public static UweenEvent operator +(UweenEvent e, Action cb) { e.list.Add(t => cb()); return e; }
}

public abstract class Uween : MonoBehaviour
{
	public float duration, delayTime, elapsed;
	public int easing;
	public UweenEvent OnComplete = new UweenEvent();

	protected static T Use<T>(GameObject g, float duration) where T : Uween
	{
		T t = g.GetComponent<T>();
		if (t == null) t = g.AddComponent<T>();
		t.duration = duration;
		t.delayTime = t.elapsed = 0;
		t.easing = 0;
		t.OnComplete = new UweenEvent();
		t.enabled = true;
		return t;
	}

	protected virtual void Apply(float p) { }

	protected void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delayTime) return;
		float p = duration > 0 ? Mathf.Clamp01((elapsed - delayTime) / duration) : 1;
		Apply(easing == 1 ? p * p : easing == 2 ? p * (2 - p) : p);
		if (p < 1) return;
		enabled = false;
		foreach (Action<Uween> cb in OnComplete.list.ToArray()) cb(this);
	}
}

public abstract class UweenFloat<T> : Uween where T : UweenFloat<T>
{
	public float from, to;
	protected abstract float Value { get; set; }

	public static T Add(GameObject g, float duration, float to)
	{
		T t = Use<T>(g, duration);
		t.from = t.Value;
		t.to = to;
		return t;
	}

	public T From(float v)
	{
		from = Value = v;
		return (T)this;
	}

	protected override void Apply(float p) { Value = from + (to - from) * p; }
}

public class TweenA : UweenFloat<TweenA>
{
	protected override float Value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 0; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}
}

public class TweenX : UweenFloat<TweenX>
{
	protected override float Value { get { return transform.localPosition.x; } set { Vector3 v = transform.localPosition; v.x = value; transform.localPosition = v; } }
}

public class TweenY : UweenFloat<TweenY>
{
	protected override float Value { get { return transform.localPosition.y; } set { Vector3 v = transform.localPosition; v.y = value; transform.localPosition = v; } }
}

public class TweenSX : UweenFloat<TweenSX>
{
	protected override float Value { get { return transform.localScale.x; } set { Vector3 v = transform.localScale; v.x = value; transform.localScale = v; } }
}

public class TweenSY : UweenFloat<TweenSY>
{
	protected override float Value { get { return transform.localScale.y; } set { Vector3 v = transform.localScale; v.y = value; transform.localScale = v; } }
}

public class TweenSXY : UweenFloat<TweenSXY>
{
	protected override float Value { get { return transform.localScale.x; } set { transform.localScale = new Vector3(value, value, transform.localScale.z); } }
}

public class TweenSXYZ : UweenFloat<TweenSXYZ>
{
	protected override float Value { get { return transform.localScale.x; } set { transform.localScale = new Vector3(value, value, value); } }
}

public class TweenFillAmount : UweenFloat<TweenFillAmount>
{
	protected override float Value { get { return GetComponent<UISprite>().fillAmount; } set { GetComponent<UISprite>().fillAmount = value; } }
}

public class TweenUpdate : UweenFloat<TweenUpdate>
{
	public float value;
	public Action<float> UpdateCallback;
	protected override float Value { get { return value; } set { this.value = value; if (UpdateCallback != null) UpdateCallback(value); } }
}

public class TweenNull : Uween
{
	public static TweenNull Add(GameObject g, float duration) { return Use<TweenNull>(g, duration); }
}

public class TweenXYZ : Uween
{
	public Vector3 from, to;

	public static TweenXYZ Add(GameObject g, float duration, Vector3 to)
	{
		TweenXYZ t = Use<TweenXYZ>(g, duration);
		t.from = t.transform.localPosition;
		t.to = to;
		return t;
	}

	public TweenXYZ From(Vector3 v)
	{
		from = transform.localPosition = v;
		return this;
	}

	protected override void Apply(float p) { transform.localPosition = from + (to - from) * p; }
}

public static class FluentSyntax
{
	public static T Delay<T>(this T t, float d) where T : Uween { t.delayTime = d; return t; }
	public static Uween Then(this Uween t, Action cb) { t.OnComplete += cb; return t; }
	public static T Then<T>(this T t, Action<T> cb) where T : Uween { t.OnComplete += u => cb(t); return t; }
}

public static class Quadratic
{
	public static T EaseInQuad<T>(this T t) where T : Uween { t.easing = 1; return t; }
	public static T EaseOutQuad<T>(this T t) where T : Uween { t.easing = 2; return t; }
}
