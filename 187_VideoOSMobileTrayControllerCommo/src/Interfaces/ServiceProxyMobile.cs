/*
 * Client side of the tray-to-mobile-server channel. Each method forwards to the matching operation
 * of a named-pipe service proxy whose address ends with the server's service id. The queries go
 * through CallTwice from the base class, while SetExportLocation calls the service directly. Out
 * values are captured in locals inside lambdas and copied to the caller afterwards.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.Interfaces
{
    /// <summary>
    /// Used to connect an run methods in ITrayIconServiceMobile interface 
    /// </summary>
    public class ServiceProxyMobile : ServiceProxy<ITrayIconServiceMobile>, ITrayIconServiceMobile
    {
        /// <summary>
        /// The address is built inside the factory lambda, so GetServiceId is read when the factory
        /// is invoked, not when this constructor runs. ChangeExportFolderAction calls
        /// ServerConfig.Init before it creates this proxy.
        /// </summary>
        public ServiceProxyMobile():this(()=>new ServiceProxyBase<ITrayIconServiceMobile>("net.pipe://localhost/VideoOS/Mobile/"+ServerConfig.Instance.GetServiceId(),"TrayIconService")){}

        public ServiceProxyMobile(Func<ServiceProxyBase<ITrayIconServiceMobile>> factory) : base(factory)
        {
        }

        public CommonReturnCode SetExportLocation(string newPath, OldFilesConfig oldFilesConfig)
        {
            // This call is made once, without CallTwice, unlike the queries below.
            return ServiceProxyBase.Service.SetExportLocation(newPath, oldFilesConfig);
        }

        public CommonReturnCode GetExportOldExportsProcessingStatus(out string exportCurrentlyMoving)
        {
            // Lambdas cannot capture out parameters, so the value passes through a local and is
            // copied out afterwards; it stays null if the lambda never returns normally.
            string tempExportCurrentlyMoving = null;
            var retValue = CallTwice(()=>ServiceProxyBase.Service.GetExportOldExportsProcessingStatus(out tempExportCurrentlyMoving));
            exportCurrentlyMoving = tempExportCurrentlyMoving;
            return retValue;
        }

        public CommonReturnCode GetInvestigationsMoveStatus(out int investigationsMoveStatus)
        {
            // If the lambda never returns normally, the caller receives -1.
            int tempInvestigationsMoveStatus=-1;
            var retValue = CallTwice(() => ServiceProxyBase.Service.GetInvestigationsMoveStatus(out tempInvestigationsMoveStatus));
            investigationsMoveStatus = tempInvestigationsMoveStatus;
            return retValue;
    }

        public CommonReturnCode GetExportDirectory(out string expDirectory)
        {
            string tempExpDirectory = null;
            var retValue = CallTwice(() => ServiceProxyBase.Service.GetExportDirectory(out tempExpDirectory));
            expDirectory = tempExpDirectory;
            return retValue;
        }

        public ServerStatus GetServerStatus()
        {
            // With a method group, ServiceProxyBase.Service is read once, when the delegate is
            // created; the lambdas above read it again each time they run.
            return CallTwice(ServiceProxyBase.Service.GetServerStatus);
        }

        public CommonReturnCode GetWebClientUrl(out string webClientUrl)
        {
            string tempWebClientUrl = null;
            var retValue = CallTwice(() => ServiceProxyBase.Service.GetWebClientUrl(out tempWebClientUrl));
            webClientUrl = tempWebClientUrl;
            return retValue;
        }

        public CommonReturnCode IsChangePasswordAllowed()
        {
            return CallTwice(ServiceProxyBase.Service.IsChangePasswordAllowed);
        }
    }
}
