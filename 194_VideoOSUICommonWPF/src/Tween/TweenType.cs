namespace VideoOS.UI.Common.WPF.Tween
{
    /// <summary>
    /// The easing equation a <see cref="Tween"/> moves its values by.
    /// </summary>
    public enum TweenType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInQuart,
        EaseInExpo,
        EaseOutExpo,
        // The client (240) slides its title bar with it: sinusoidal ease in and out.
        TWEEN_SINUSOIDALINOUT
    }
}
