/*
 * Applies the same activation test as LogServerWarningPageMoreSecureLog, with its own Id and text.
 * BeforeActivate contacts the management server named in MANAGEMENTAPPNAME over WCF, using
 * CreateClient and CreateWsHttpBinding. It activates only when the server registers a legacy log
 * server but no current one. GetContent uses a fixed headline and body and builds the details from
 * localized strings. It inserts the OEM management client name and links to an OEM address read
 * from the embedded installres.xml.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;

using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.LogServerWarningPlugin.Properties;
using VideoOS.Installer.LogServerWarningPlugin.SReg;
using VideoOS.WebService.Common;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Installer.LogServerWarningPlugin
{
    public class LogServerWarningPageNoBackwardCompability : IWizardCommonPageSubscription<WarningPageContent>
    {
        /// <summary>
        /// Matched against ServiceInfo.type from GetServices; the page is relevant only if the
        /// legacy identifier appears and the current one does not.
        /// </summary>
        private static readonly Guid LegacyLogServerServiceType = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");
        private static readonly Guid LogServerServiceType = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");

        /// <summary>
        /// Evaluated on each read yet constant, and different from
        /// LogServerWarningPageMoreSecureLog.Id, so the two pages are told apart.
        /// </summary>
        public Guid Id => new Guid("3382AAA0-E9CD-4E6A-BD6C-2DCAC6160C99");

        /// <summary>
        /// Every early exit returns false: null parameters, an absent or empty address, a null
        /// reply, or an exception from a malformed address, client construction or the service call
        /// itself. Only presence is checked, so several services of one type count the same as one.
        /// </summary>
        public bool BeforeActivate(Dictionary<string, string> parameters)
        {
            if (parameters != null && parameters.ContainsKey("MANAGEMENTAPPNAME"))
            {
                var managementServerUri = parameters["MANAGEMENTAPPNAME"];

                if (!string.IsNullOrEmpty(managementServerUri))
                {
                    ServiceInfo[] services = null;
                    try
                    {
                        var client = CreateClient(managementServerUri);
                        services = client?.GetServices();
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    if (services != null)
                    {
                        var legacyLogServer = services.FirstOrDefault(x => x.type == LegacyLogServerServiceType);
                        var logServer = services.FirstOrDefault(x => x.type == LogServerServiceType);

                        if (legacyLogServer != null && logServer == null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only two OEM items are read here. Failures in loading or reading them become
        /// OemResourceInvalidException, with the cause kept as the inner exception.
        /// </summary>
        public WarningPageContent GetContent()
        {
            string manualURL = string.Empty;
            string managementClientName = string.Empty;
            try
            {
                var parentAssembly = Assembly.GetExecutingAssembly();
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(parentAssembly.GetManifestResourceStream("VideoOS.Installer.LogServerWarningPlugin.installres.xml"));
                var oemResources = new OemResourcePackage(xmlDoc);
                manualURL = (string)oemResources.GetResourceItem("LogServerAccessOldLogsLink").ResourceValueAsObject;
                managementClientName = (string)oemResources.GetResourceItem("ManagementClientName").ResourceValueAsObject;
            }
            catch (Exception ex)
            {
                throw new OemResourceInvalidException("Something went wrong when trying to get oem resources", ex);
            }

            ContentLinkText bodyContent = new ContentLinkText(VideoOS_LogServer_LogServerWarningPlugin.BodyTextNoBackwardCompability);
            // The details take a single argument, the management client name, and a bare link to
            // the LogServerAccessOldLogsLink address with no separate link text. Building that Uri
            // outside the try lets a value that is not absolute escape as UriFormatException.
            var detailsContent = new ContentLinkText(
                string.Format(CultureInfo.CurrentUICulture, VideoOS_LogServer_LogServerWarningPlugin.DetailTextNoBackwardCompability, managementClientName),
                new[] { new Uri(manualURL) });

            // Unlike LogServerWarningPageMoreSecureLog, the headline is used as is, with no OEM
            // system name formatted into it.
            return new WarningPageContent(VideoOS_LogServer_LogServerWarningPlugin.HeadlineNoBackwardCompability,
                bodyContent,
                VideoOS_LogServer_LogServerWarningPlugin.SubHeading, detailsContent, 50);
        }

        /// <summary>
        /// Nothing is gathered from this page, so null is returned rather than an empty dictionary.
        /// </summary>
        public Dictionary<string, string> CollectParameters(WarningPageContent content)
        {
            return null;
        }

        private static ServiceRegistrationServiceClient CreateClient(string managementServerUri)
        {
            const string serviceRegistrationServicePath = "/ManagementServer/ServiceRegistrationService.svc";
            var endpointAddress = new UriBuilder(managementServerUri) { Path = serviceRegistrationServicePath }.Uri;
            var binding = CreateWsHttpBinding();
            var address = new EndpointAddress(endpointAddress, new SpnEndpointIdentity(SpnFactory.GetSpn(endpointAddress)));
            var client = new ServiceRegistrationServiceClient(binding, address);

            return client;
        }

        /// <summary>
        /// Windows message credentials are used, with size and quota limits at Int32.MaxValue
        /// (2147483647) so large replies pass, and two-minute timeouts. Messages are UTF-8 text,
        /// and the default system proxy is used even for local addresses.
        /// </summary>
        private static Binding CreateWsHttpBinding()
        {
            return new WSHttpBinding()
            {
                MaxBufferPoolSize = 2147483647L,
                MaxReceivedMessageSize = 2147483647L,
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
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                Security =
                {
                    Message = {ClientCredentialType = MessageCredentialType.Windows}
                }
            };
        }
    }
}
