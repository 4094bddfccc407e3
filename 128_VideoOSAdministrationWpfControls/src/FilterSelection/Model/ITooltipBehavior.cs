/*
 * Lets filter-selection types expose a settable switch for their tooltips.
 */
namespace VideoOS.Administration.WpfControls.FilterSelection.Model;

internal interface ITooltipBehavior
{
    bool IsTooltipEnabled { get; set; }
}
