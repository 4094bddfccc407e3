/*
 * Exposes the help-request callback to the dashboard customize view.
 */
using System.Xml.Serialization;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public interface IDashboardCustomizeMainViewModel
    {
        FunctionObject<string> RequestHelp { get; set; }
    }
}
