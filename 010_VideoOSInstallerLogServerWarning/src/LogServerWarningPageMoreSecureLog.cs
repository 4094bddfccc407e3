/*
 * Decides whether an installer wizard warning page applies and supplies its text. BeforeActivate
 * reads the management server address from the wizard parameters. It asks that server's service
 * registration endpoint for its services through a WCF client built by CreateClient and
 * CreateWsHttpBinding. It activates only when a legacy log server is registered without the newer
 * type. GetContent fills localized strings with OEM names and a help link read from an embedded
 * XML resource, and no instance state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
    public class LogServerWarningPageMoreSecureLog : IWizardCommonPageSubscription<WarningPageContent>
    {
        /// <summary>
        /// These are compared with each ServiceInfo.type the server returns, to tell a legacy log
        /// server registration from a current one.
        /// </summary>
        private static readonly Guid LegacyLogServerServiceType = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");
        private static readonly Guid LogServerServiceType = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");

        /// <summary>
        /// A new Guid is built on each read, but it always has the same value, which differs from
        /// the other warning page's Id.
        /// </summary>
        public Guid Id => new Guid("4FA7A2BD-E616-42F8-818F-37DA532C53A7");

        /// <summary>
        /// Returns true only when some service has LegacyLogServerServiceType and none has
        /// LogServerServiceType, and duplicates of either type do not change that. A null
        /// dictionary, a missing or empty MANAGEMENTAPPNAME, a null service list, or any exception
        /// while creating the client or calling GetServices all give false, so an unreachable
        /// server yields false rather than an exception.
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
        /// Any failure while loading installres.xml or reading the three OEM items, such as a
        /// missing resource stream or a value that is not a string, is rethrown as
        /// OemResourceInvalidException wrapping the original.
        /// </summary>
        public WarningPageContent GetContent()
        {
            string manualURL = string.Empty;
            string systemName = string.Empty;
            string managementClientName = string.Empty;
            try
            {
                var parentAssembly = Assembly.GetExecutingAssembly();
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(parentAssembly.GetManifestResourceStream("VideoOS.Installer.LogServerWarningPlugin.installres.xml"));
                var oemResources = new OemResourcePackage(xmlDoc);
                manualURL = (string)oemResources.GetResourceItem("ManagementClientHelpLink").ResourceValueAsObject;
                systemName = (string)oemResources.GetResourceItem("SystemName").ResourceValueAsObject;
                managementClientName = (string)oemResources.GetResourceItem("ManagementClientName").ResourceValueAsObject;
            }
            catch (Exception ex)
            {
                throw new OemResourceInvalidException("Something went wrong when trying to get oem resources", ex);
            }

            string pageContentHeadline = string.Format(CultureInfo.CurrentUICulture, VideoOS_LogServer_LogServerWarningPlugin.HeadlineMoreSecureLog,
                systemName);

            ContentLinkText bodyContent = new ContentLinkText(VideoOS_LogServer_LogServerWarningPlugin.BodyTextMoreSecureLog);
            // Both format arguments are the management client name, so every placeholder in the
            // detail text receives it. The one link pairs the formatted HelpText with the OEM help
            // URL. That Uri is built outside the try, so a value that is not an absolute URI
            // throws UriFormatException unwrapped.
            var detailsContent = new ContentLinkText(
            string.Format(CultureInfo.CurrentUICulture, VideoOS_LogServer_LogServerWarningPlugin.DetailTextMoreSecureLog, managementClientName, managementClientName),
                new[] { (string.Format(CultureInfo.CurrentUICulture, VideoOS_LogServer_LogServerWarningPlugin.HelpText, managementClientName), new Uri(manualURL)) });

            return new WarningPageContent(pageContentHeadline,
                bodyContent,
                VideoOS_LogServer_LogServerWarningPlugin.SubHeading,
                detailsContent,
                101);
        }

        /// <summary>
        /// Returns null, not an empty dictionary, since this page takes no input.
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
        /// Message security with Windows credentials authenticates as the current Windows user.
        /// Size limits and reader quotas are at their maximum (2147483647 is Int32.MaxValue) so a
        /// large reply is not rejected, and send, receive and close each allow two minutes.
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
