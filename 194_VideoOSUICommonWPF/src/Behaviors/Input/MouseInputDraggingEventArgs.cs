using System.Windows;

namespace VideoOS.UI.Common.WPF.Behaviors.Input;

/// <summary>
/// Class with properties for always priming Dragging event results.
/// </summary>
public class MouseInputDraggingEventArgs : InputEventArgs
{
    /// <summary>
    /// Original offset mouse clicked point.
    /// </summary>
    public Point OriginalOffsetPoint { get; }

    /// <summary>
    /// Offset point dragged to.
    /// </summary>
    public Point Point { get; }

    /// <summary>
    /// Parent Container reference.
    /// </summary>
    public FrameworkElement ParentContainer { get; }

    /// <summary>
    /// Dragging event arguments constructor for specifying the original offset mouse point, the point dragged to, and a parent container reference if applicable. 
    /// </summary>
    /// <param name="originalOffsetPoint">Original offset mouse clicked point</param>
    /// <param name="point">Offset point dragged to</param>
    /// <param name="parentContainer">Parent container reference if applicable</param>
    public MouseInputDraggingEventArgs(Point originalOffsetPoint, Point point, FrameworkElement parentContainer)
    {
        // Both points come from the behavior: the press position inside the element and the
        // possibly clamped position. They are relative to ParentContainer, or to the window when
        // that is null.
        OriginalOffsetPoint = originalOffsetPoint;
        Point = point;
        ParentContainer = parentContainer;
    }
}
