using UnityEngine;

/// <summary>
/// Simple script that can be used on a button. It will activate the specified targets, and perform the specified action on them.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	/// <summary>
	/// A disabled button snaps straight to disabledColor instead of running the base enable logic.
	/// </summary>
	protected override void OnEnable ()
	{
		if (isEnabled)
		{
			base.OnEnable();
		}
		else UpdateColor(false, true);
	}

	/// <summary>
	/// Handle the hover event.
	/// </summary>

	protected override void OnHover(bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	/// <summary>
	/// Handle the press event.
	/// </summary>

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	/// <summary>
	/// Whether the button is currently enabled. Set to 'false' to disable and gray-out the button.
	/// If you just want to disable some of its functionality but leave the Collider intact, set
	/// the collider's 'enabled' value directly.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// The enabled state is the collider's enabled flag. Without a collider the button
			// reads as disabled and the setter does nothing.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;

			// The color is updated only on an actual change, so repeated sets don't restart the
			// tween.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the button's color instantly.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// Init is run first so defaultColor is captured before it is used. Without
			// tweenTarget, the color never changes.
			if (!mInitDone) Init();
			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// Immediate mode applies the final color and stops the 0.15 s tween.
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}
}
