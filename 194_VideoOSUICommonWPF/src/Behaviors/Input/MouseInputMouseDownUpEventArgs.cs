using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.Behaviors.Input;

/// <summary>
/// Class for storing mouse events like mouse down and mouse up.
/// </summary>
public class MouseInputMouseDownUpEventArgs : InputEventArgs
{
    /// <summary>
    /// Handled event button.
    /// </summary>
    public MouseButton Button { get; }
    
    /// <summary>
    /// Constructor with the pressed/released button specified.
    /// </summary>
    /// <param name="button">Pressed/Released button.</param>
    public MouseInputMouseDownUpEventArgs(MouseButton button)
    {
        // Carries the button that changed, so one event can report left and right presses.
        Button = button;
    }
}
