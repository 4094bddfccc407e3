using System;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// User functionalities provided by Management Server.
    /// This provides managemnet access to a VMS system.
    /// </summary>
    public interface IServerManager : IServerLogOn, IServerConfiguration
    {
        /// <summary>
        /// Communication status changed on the management server connection.
        /// </summary>
        event EventHandler<CommunicationStatusEventArgs> CommunicationStatus;

        /// <summary>
        /// Gets the installed codecs.
        /// </summary>
        /// <returns>Returns a list of Codecs that has been installed for the current locale (or region), or for language-neutral.</returns>
        AviCodec64[] GetInstalledCodecs();

        /// <summary>
        /// Gets the Navigation xml.
        /// </summary>
        /// <returns>Navigation xml</returns>
        string GetNavigationXmlDoc();

        /// <summary>
        /// Get system information xml. The result could be used by Debug Data collection
        /// </summary>
        /// <returns>System information in xml format</returns>
        string GetSystemInformationXml();

        /// <summary>
        /// Returns information about the VMS license status.
        /// </summary>
        /// <returns>License information in Xml format.</returns>
        string GetLicenseInformation();

        /// <summary>
        /// Register the client plugins with the Management Server. This is needed in order to use the url based action invocation.
        /// </summary>
        /// <param name="token">The token that the clientendpoint returned from RequestAuthorization.</param>
        /// <param name="instanceId">The client instanceId of the plugin.</param>
        /// <param name="integrationType">The type of vms client that was integrated with.</param>
        /// <param name="pluginIntegrations">An array of PluginIntegration instances.</param>
        void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);

        /// <summary>
        /// Gets license request from configuration. The license request is using extensive randomization as it is not intended to be used
        /// as a static unique signature.
        /// </summary>
        /// <returns>License request</returns>
        byte[] GetLicenseRequestFromConfiguration();

        /// <summary>
        /// Sends the mail.
        /// </summary>
        /// <param name="mailGeneratorData">The mail generator data.</param>
        string SendMail(MailGeneratorData mailGeneratorData);

        /// <summary>
        /// Check if there exist evidence locked data for the recording server in the network.
        /// </summary>
        /// <param name="recordingServerId">The recording server id</param>
        /// <returns>True if there exist evidence locked data for the recording server</returns>
        bool RecordingServerContainMarkedData(string recordingServerId);

        /// <summary>
        /// Start a without error condition logon to be established. For REST API uses.
        /// </summary>
        /// <param name="owner">Owner window of the connect dialog that will raise (popup a input dialog if required)</param>
        void Start(IWin32Window owner);

        /// <summary>
        /// The configuration was read anew (the offline managers were refreshed); the main window listens.
        /// </summary>
        event EventHandler<EventArgs> DataLoadedEvent;
    }
}
