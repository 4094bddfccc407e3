/*
 * Wraps a single Visual in a UIElement so it can sit in WPF layout. It reports that Visual as its
 * one and only visual child.
 */
using System;
using System.Windows;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.TimelineRuler
{
  /// <inheritdoc />
  public class DrawingVisualHost : UIElement
  {
    /// <inheritdoc />
    public Visual Visual { get; set; }

    /// <inheritdoc />
    public DrawingVisualHost([NotNull] Visual visual)
    {
      if (visual == null)
      {
        throw new ArgumentNullException(nameof(visual));
      }

      Visual = visual;
      // Registers the parent link so the visual is rendered and hit-tested as this element's
      // child.
      AddVisualChild(visual);
    }

    /// <inheritdoc />
    protected override int VisualChildrenCount => 1;

    /// <inheritdoc />
    protected override Visual GetVisualChild(int index)
    {
      // The index is ignored because the child count is fixed at 1.
      return Visual;
    }
  }
}
