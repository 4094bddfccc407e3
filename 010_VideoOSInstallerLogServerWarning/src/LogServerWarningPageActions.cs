/*
 * Decides whether the warning page is shown by asking the management server's service registration
 * endpoint which services are registered. BeforeActivatePage reads the server address from the
 * wizard parameters and builds a WCF client through CreateClient and CreateWsHttpBinding. It then
 * compares the returned service types with two fixed GUIDs. The page appears only when the legacy
 * type is present and the newer one is absent; a missing address, a failed call or a null result
 * all skip it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.LogServerWarningPlugin.SReg;
using VideoOS.WebService.Common;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Installer.LogServerWarningPlugin
{
    public class LogServerWarningPageActions: PageSetupActionsBase
    {
        #region PageSetupActionsBase
        public override string PageName { get { return "LogServerWarningPage"; } }

        public LogServerWarningPageActions()
        {
        }

        // Called before the page is shown. If false is returned the page will be skipped. If false is returned
        // the Activate method wont be called unless user goes back again. The can be used to simulate a "InitializationPage"
        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            // A null dictionary and a missing MANAGEMENTAPPNAME key both give an empty string,
            // which falls through to the final return false.
            var managementServerUri = parameters != null && parameters.ContainsKey("MANAGEMENTAPPNAME")
                ? parameters["MANAGEMENTAPPNAME"]
                : string.Empty;
            
            if (!string.IsNullOrEmpty(managementServerUri))
            {
                ServiceInfo[] services = null;
                try
                {
                    // Any exception from building the URI or client, or from the remote call
                    // itself, is caught, and the page is then skipped rather than stopping the
                    // wizard.
                    services = CreateClient(managementServerUri)?.GetServices();
                }
                catch (Exception)
                {
                    return false;
                }

                if (services != null)
                {
                    // FirstOrDefault only tests presence, so duplicates change nothing. For
                    // example, a list holding only the legacy type returns true, and a list
                    // holding both types returns false.
                    var oldLogServerService = services.FirstOrDefault(x => x.type == LegacyLogServerServiceType);
                    var newLogServerService = services.FirstOrDefault(x => x.type == LogServerServiceType);

                    if (oldLogServerService != null && newLogServerService == null)
                    {
                        //Old logserver service is present and new one is not. Meaning we are upgrading. So we need to display warning
                        return true;
                    }
                }
            }

            //Default to not display this page, as it make sense only when upgrading
            return false;
        }

        #endregion

        /// <summary>
        /// Compared with ServiceInfo.type to tell the legacy log server service from the newer one.
        /// </summary>
        private static Guid LegacyLogServerServiceType = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");
        private static Guid LogServerServiceType = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");
        
        #region workerAgent
        private static ServiceRegistrationServiceClient CreateClient(string managementServerUri)
        {
            const string serviceRegistrationServiceUrl = "/ManagementServer/ServiceRegistrationService.svc";
            // Only the path is replaced, so scheme, host and port come from the parameter; any
            // path it already had is discarded.
            var from = new UriBuilder(managementServerUri)
            {
                Path = serviceRegistrationServiceUrl
            }.Uri;
            var binding = CreateWsHttpBinding();
            // The endpoint identity is an SPN that SpnFactory derives from the final URI; Windows
            // message security uses it to identify the server.
            var endpointAddress = new EndpointAddress(
                from,
                EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(from)));
            return new ServiceRegistrationServiceClient(binding, endpointAddress);
        }

        private static Binding CreateWsHttpBinding()
        {
            // Windows message credentials must match the server's binding, or the call throws and
            // the page is skipped. Size limits and reader quotas are at their maximum, and each
            // timeout is two minutes.
            return new WSHttpBinding
            {
                MaxBufferPoolSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                CloseTimeout = TimeSpan.FromMinutes(2.0),
                ReceiveTimeout = TimeSpan.FromMinutes(2.0),
                SendTimeout = TimeSpan.FromMinutes(2.0),
                BypassProxyOnLocal = false,
                TransactionFlow = false,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = Encoding.UTF8,
                UseDefaultWebProxy = true,
                AllowCookies = false,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
                Security =
                {
                    Message =
                    {
                        ClientCredentialType = MessageCredentialType.Windows
                    }
                }
            };
        }
        #endregion
    }
}
