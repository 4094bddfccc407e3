/*
 * Exposes a read-write switch for whether tooltips are enabled.
 */
namespace VideoOS.LogViewer.UI.Models
{
    internal interface ITooltipBehavior
    {
        bool IsTooltipEnabled { get; set; }
    }
}
