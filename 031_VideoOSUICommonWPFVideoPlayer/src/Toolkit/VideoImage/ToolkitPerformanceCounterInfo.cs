/*
 * Holds one counter description supplied by the renderer toolkit: its name, help text and toolkit
 * counter kind.
 */
using VideoOS.Toolkit;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    internal class ToolkitPerformanceCounterInfo
    {
	    public string Name { get; set; }

	    public string Description { get; set; }

	    public IRendererToolkit.PerformanceCounterType PerformanceCounterType { get; set; }
    }
}
