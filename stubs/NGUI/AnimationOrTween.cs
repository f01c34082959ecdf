// NGUI's own enums of the tweens (moved here from src/: the NGUI stand-in uses them).
namespace AnimationOrTween
{
    /// <summary>
    /// Condition to enable or disable the tweening when playing.
    /// </summary>
    public enum EnableCondition
    {
        /// <summary>
        /// Don't do anything. Whatever the state is it will remain unchanged.
        /// </summary>

        DoNothing = 0,

        /// <summary>
        /// Enable the labels, widgets, lights, etc, then play the tween.
        /// </summary>

        EnableThenPlay = 1,
    }

    /// <summary>
    /// Condition to enable or disable the tweening when playing.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Do not disable upon finish.
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// Disable the components after the tween finishes playing forward.
        /// </summary>

        DisableAfterForward = 1,

        /// <summary>
        /// Disable the tweening components if tweening in the reverse (from finish to start).
        /// </summary>

        DisableAfterReverse = -1,
    }

    /// <summary>
    /// Direction the tween will be playing in.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Play the animation backwards.
        /// </summary>

        Reverse = -1,

        /// <summary>
        /// If tweening, continue in the opposite direction. Otherwise do nothing.
        /// </summary>

        Toggle = 0,
        
        /// <summary>
        /// Play the animation forward.
        /// </summary>

        Forward = 1,
    }
}
