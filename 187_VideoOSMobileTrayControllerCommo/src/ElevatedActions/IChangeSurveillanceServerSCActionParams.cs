/*
 * A settable contract carrying only a server URL, without a config path.
 */
namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public interface IChangeSurveillanceServerSCActionParams
    {
        string ServerUrl { get; set; }
    }
}
