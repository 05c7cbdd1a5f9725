using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Events that can start an animation or tween; the Hover, Press, Activate and Select True and
	/// False pairs react to only one state of that event.
	/// </summary>
	public enum Trigger
	{
		/// <summary>
		/// Animation/tween will play when the collider gets clicked on.
		/// </summary>

		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// Play direction; Toggle is 0 and sits between the two signed directions.
	/// </summary>
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
	
	public enum EnableCondition
	{
		/// <summary>
		/// Objects will remain active after the tween finishes.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Ensures that the object is active before the tween begins.
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// The value for disabling after reverse is -1, matching Direction.Reverse, and the value for
	/// disabling after forward is 1, matching Direction.Forward.
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable the game object at the end of the tween. It's up to you to figure something else out.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Objects will be disabled after the tween finishes. Works well with kEnableThenPlay.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Objects will be disabled after the reverse tween finishes playing.
		/// </summary>

		DisableAfterReverse = -1,
	}
}
