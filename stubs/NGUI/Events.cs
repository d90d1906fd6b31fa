// Stand-in for NGUI's input scripts (UIButton, EventDelegate, UIEventListener), fed by the OnClick/OnPress messages the host sends.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	Action callback;

	public EventDelegate(Action cb) { callback = cb; }

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++) list[i].callback();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>
	/// These colours and tweenTarget are only stored here; NGUI's UIButton tints its target with
	/// them on hover and press.
	/// </summary>
	public Color defaultColor = Color.white, hover = new Color(0.88f, 0.78f, 0.59f), pressed = new Color(0.72f, 0.64f, 0.48f);
	public GameObject tweenTarget;
	public bool isEnabled = true;

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}
