namespace VideoOS.UI.Common.WPF.Behaviors.Input;

/// <summary>
/// MouseWheelEventArgs description - Camelcasing used.
/// </summary>
public class MouseInputMouseWheelEventArgs : InputEventArgs
{
    /// <summary>
    /// Mouse wheel delta.
    /// </summary>
    public int Delta { get; }
    
    /// <summary>
    /// EventArgs with delta.
    /// </summary>
    /// <param name="delta">Mouse wheel delta</param>
    public MouseInputMouseWheelEventArgs(int delta)
    {
        // Passed unchanged from the WPF wheel event; its sign gives the scroll direction.
        Delta = delta;
    }
}
