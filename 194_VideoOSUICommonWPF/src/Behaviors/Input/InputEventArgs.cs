using System;

namespace VideoOS.UI.Common.WPF.Behaviors.Input;

/// <summary>
/// Class with properties common for all Input Event types.
/// </summary>
public class InputEventArgs : EventArgs
{
    /// <summary>
    /// Marks the event as Handled in the drag movement.
    /// </summary>
    public bool Handled { get; set; }
    
    /// <summary>
    /// Shared instance of InputEventArgs with default settings.
    /// </summary>
    public static InputEventArgs Empty { get; } = new InputEventArgs();
}
