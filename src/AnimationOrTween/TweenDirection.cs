/*
 * Declares a top-level UV axis choice. Inside AnimationOrTween it also declares the trigger,
 * direction, disable-condition and enable-condition enums.
 */
using UnityEngine;
public enum UVDirection
{
    X,
    Y,XY
}
namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick = 0,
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

    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward are -1 and 1, so the sign alone tells them apart, and Toggle sits at
        /// zero.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}
