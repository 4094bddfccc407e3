/*
 * A settable pair of a config file path and a server URL.
 */
namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public interface IChangeSurveillanceServerActionParams
    {
        string ConfigPath { get; set; }
        string ServerUrl { get; set; }
    }
}
