/*
 * Declares the enums that animation and tween code share: triggers, play direction, and enable and
 * disable conditions.
 */
using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, so inserting one renumbers
    /// every member after it.
    /// </summary>
    public enum Trigger
    {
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
    /// Reverse and Forward are opposite signs, with Toggle at 0 between them.
    /// </summary>
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
    
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState,
    }
    
    public enum DisableCondition
    {
        DoNotDisable,
        /// <summary>
        /// DoNotDisable is implicitly 0; the other two carry the same values as Direction.Reverse
        /// and Direction.Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DisableAfterForward = 1,
    }
}
