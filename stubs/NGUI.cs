// Stand-in for NGUI, the UI library that the game's scripts build on, which can't be had here: small
// working replacements of the members that the scripts call. A widget's colour is its renderer's
// material colour.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens the target between its default colour and a hover or pressed colour.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;
	protected Color mColor;
	protected bool mInitDone = false;

	public Color defaultColor
	{
		get { if (!mInitDone) Init(); return mColor; }
	}

	/// <summary>
	/// Takes the target's current colour as the default.
	/// </summary>
	protected void Init()
	{
		mInitDone = true;
		if (tweenTarget) mColor = tweenTarget.GetComponent<Renderer>().material.color;
	}

	protected virtual void OnEnable()
	{
		if (mInitDone) OnHover(false);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (tweenTarget) TweenColor.Begin(tweenTarget, duration, isOver ? hover : defaultColor);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (tweenTarget) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : defaultColor);
	}
}

/// <summary>
/// Moves its object's colour to the target colour over the duration, then disables itself.
/// </summary>
public class TweenColor : MonoBehaviour
{
	public Color from, to;
	public float duration;
	float mFactor;

	public Color color
	{
		get { return GetComponent<Renderer>().material.color; }
		set { GetComponent<Renderer>().material.color = value; }
	}

	void Update()
	{
		mFactor = duration > 0 ? System.Math.Min(1, mFactor + Time.deltaTime / duration) : 1;
		color = Color.Lerp(from, to, mFactor);
		if (mFactor >= 1) enabled = false;
	}

	/// <summary>
	/// Adds the tween to go, or restarts the one it has, from its current colour.
	/// </summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc == null) tc = go.AddComponent<TweenColor>();
		tc.from = tc.color;
		tc.to = color;
		tc.duration = duration;
		tc.mFactor = 0;
		tc.enabled = true;
		return tc;
	}
}

/// <summary>
/// A changed selection sends functionName, with the new value, to eventReceiver.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, value);
		}
	}
}

public class Localization : MonoBehaviour
{
	public static Localization instance;
	public TextAsset[] languages;
	public string currentLanguage;

	void Awake() { instance = this; }
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}
