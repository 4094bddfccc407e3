/*
 * Internal contract pairing the resource provider with a surveillance name string; only code in
 * this assembly can implement it.
 */
using System.ServiceProcess;
using VideoOS.Mobile.TrayController.Common.Resources;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using MessageResources = VideoOS.Mobile.TrayController.Common.Resources.Messages;

namespace VideoOS.Mobile.TrayController.Common
{
    internal interface IStateValuesProviderResource
    {
        IResourceProvider ResourceProvider{get;}
        string SurveillanceName { get; }
    }
}
