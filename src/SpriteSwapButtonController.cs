/*
 * Helpers that read and write a Button's per-state sprite-swap sprites. Every method first checks
 * that the button's transition is SpriteSwap, and otherwise does nothing or returns null.
 * SpriteState is a struct, so each setter copies the button's spriteState into _spriteState, edits
 * that copy and assigns it back.
 */
using UnityEngine;
using UnityEngine.UI;

public static class SpriteSwapButtonController
{
	/// <summary>
	/// Shared scratch copy. Each setter reloads it from the button before editing, so no value
	/// carries over between calls.
	/// </summary>
	private static SpriteState _spriteState = new SpriteState();


	/// <summary>
	/// Set Sprite Swap for Selected State
	/// </summary>
	public static void SetSpriteState(this Button targetButton, SpriteSwapButtonController.ButtonState buttonState, Sprite targetSprite) {
		if (targetButton.transition != Selectable.Transition.SpriteSwap)
			return;

		// SpriteState has no normal slot: the resting sprite is the Image's sprite, so Normal is
		// written there directly.
		if (buttonState == ButtonState.Normal)
		{
			targetButton.image.sprite = targetSprite;
		}
		else
		{
			_spriteState = targetButton.spriteState;
			// Normal never reaches this switch. Without the write-back below, the edit would stay
			// on the copy only.
			switch (buttonState)
			{
				case ButtonState.Highlighted:
					_spriteState.highlightedSprite = targetSprite;
					break;

				case ButtonState.Pressed:
					_spriteState.pressedSprite = targetSprite;
					break;

				case ButtonState.Disabled:
					_spriteState.disabledSprite = targetSprite;
					break;
			}
		targetButton.spriteState = _spriteState;
		}
	}

	/// <summary>
	/// Set Sprite Swap for Selected State
	/// 
	/// Function is shortcut for setting highlightedSprite, pressedSprite, disabledSprite individually
	/// </summary>
	public static void SetSpriteState(Button targetButton, Sprite targetHighlightedSprite = null, Sprite targetPressedSprite = null, Sprite targetDisabledSprite = null) {
		if (targetButton.transition != Selectable.Transition.SpriteSwap)
			return;

		// All three slots are overwritten, so an omitted argument clears that state. For example,
		// SetSpriteState(b, hi) keeps only the highlighted sprite.
		_spriteState = targetButton.spriteState;
		_spriteState.highlightedSprite = targetHighlightedSprite;
		_spriteState.pressedSprite = targetPressedSprite;
		_spriteState.disabledSprite = targetDisabledSprite;

		targetButton.spriteState = _spriteState;
	}

	public static void ResetSpriteState(Button targetButton) {
		if (targetButton.transition != Selectable.Transition.SpriteSwap)
			return;

		_spriteState = targetButton.spriteState;
		// Clears the three SpriteState slots but leaves the Image's normal sprite as it is.
		_spriteState.disabledSprite = _spriteState.pressedSprite = _spriteState.highlightedSprite = null;

		targetButton.spriteState = _spriteState;
	}

	public static Sprite GetButtonSprite(Button targetButton, ButtonState state)
	{
		if (targetButton.transition != Selectable.Transition.SpriteSwap)
			return null;

		Sprite result = null;
		SpriteState spriteState = targetButton.spriteState;
		// Normal falls through to the default case and returns null, because its sprite lives on
		// the Image.
		switch (state)
		{
			case ButtonState.Highlighted:
				result = spriteState.highlightedSprite;
				break;

			case ButtonState.Pressed:
				result = spriteState.pressedSprite;
				break;

			case ButtonState.Disabled:
				result = spriteState.disabledSprite;
				break;

			default:
				result = null;
				break;
		}

		return result;
	}

	/// <summary>
	/// State type for sprites
	/// </summary>
	public enum ButtonState
	{
		Normal,
		Highlighted,
		Pressed,
		Disabled
	}
}
