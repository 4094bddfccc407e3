/*
 * Builds the XML configuration that an audio player component connects with: an audio toolkit
 * wrapping a source toolkit with an audio_decoder at 44100 Hz. Inside the decoder sits either an
 * offline-source toolkit, for devices implementing IOfflineDevice, or an image server toolkit
 * pointing at the device's recording server. AudioPlayer calls CreateAudioToolkitXml on connect
 * and on configuration update. The document is serialized together with its declaration.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Config;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.State;
using VideoOS.RemoteClient.Common.Story;
using VideoOS.RemoteClient.Universal.State;
using VideoOS.RemoteClient.Universal.Story;
using VideoOS.RemoteClient.Universal.Utilities;
using VideoOS.Shared.ServerAPI;
namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    internal static partial class AudioToolkitXmlFactory
    {
        public static string CreateAudioToolkitXml(ISystemInformation systemInformation, MediaDevice device, string loginToken)
        {
            // The device's type alone picks the branch. When this cast succeeds, the login token
            // goes unused.
            var offlineDevice = device as IOfflineDevice;

            var documentRoot = new XElement("toolkit", new XAttribute("type", "audio"));
            documentRoot.Add(new XElement("provider", "aud"));
            var configXml = new XElement("config");
            documentRoot.Add(configXml);

            // The prebuffer time is fixed at 200, written in milliseconds as the variable name
            // states.
            var prebufferMs = 200;
            configXml.Add(new XElement("prebuffer_time", prebufferMs));

            var sourceToolkitXml = new XElement("toolkit", new XAttribute("type", "source"));
            configXml.Add(sourceToolkitXml);
            sourceToolkitXml.Add(new XElement("provider", "mmp"));
            var sourceConfigXml = new XElement("config");
            sourceToolkitXml.Add(sourceConfigXml);

            var relevantSourceToolkitElement = offlineDevice != null ? GetOfflineSourceToolkit(systemInformation, offlineDevice) : GetImageServerSourceToolkitElement(systemInformation, device, loginToken);

            // The chosen source becomes the only child of audio_decoder, giving the nesting
            // toolkit(audio) > config > toolkit(source) > config > audio_decoder >
            // toolkit(source).
            sourceConfigXml.Add(new XElement("audio_decoder", new XAttribute("sampling_rate", 44100), relevantSourceToolkitElement));

            var document = new XDocument(
                new XDeclaration("1.0", "UTF-8", "yes"),
                documentRoot);

            var xml = document.ToStringWithDeclaration();
            return xml;
        }

        private static XElement GetOfflineSourceToolkit(ISystemInformation systemInformation, IOfflineDevice offlineDevice)
        {
            var toolkitXml = new XElement("toolkit", new XAttribute("type", "source"));

            // Requires the concrete SystemInformation class, whose GetOfflineSource supplies the
            // table names, bank path, archive flag and encryption data.
            var offlineSource = (systemInformation as SystemInformation).GetOfflineSource(offlineDevice);

            toolkitXml.Add(new XElement("provider", "mpms"));
            var toolkitConfig = new XElement("config");
            toolkitXml.Add(toolkitConfig);

            // include_archives is written as yes or no. Each table name gets its own name element,
            // and the bank element follows the table names inside the table element.
            var tableXml = new XElement("table", new XAttribute("include_archives", offlineSource.IncludeArchives ? "yes" : "no"));
            toolkitConfig.Add(tableXml);

            foreach (var tableName in offlineSource.TableNames)
            {
                tableXml.Add(new XElement("name", tableName));
            }

            var bankXml = new XElement("bank");
            tableXml.Add(bankXml);
            bankXml.Add(new XElement("path", offlineSource.BankPath));
            // Only encrypted banks get an authorization element carrying the password; an
            // unencrypted bank holds just its path.
            if (offlineSource.IsEncrypted)
            {
                var authXml = new XElement("authorization", new XAttribute("method", "anonymous"));
                bankXml.Add(authXml);
                authXml.Add(new XElement("password", offlineSource.ClearPassword));
            }

            return toolkitXml;
        }

        /// <summary>
        /// The image server source of a device on its recording server: the audio media type, the
        /// recorder's address, the device id and the login token, which the toolkit renews under the
        /// "istoken" key (the same source element as the client's other toolkit descriptions).
        /// </summary>
        private static XElement GetImageServerSourceToolkitElement(ISystemInformation systemInformation, MediaDevice device, string loginToken)
        {
            var toolkitXml = new XElement("toolkit", new XAttribute("type", "source"));
            toolkitXml.Add(new XElement("provider", "is"));
            var toolkitConfig = new XElement("config");
            toolkitXml.Add(toolkitConfig);

            toolkitConfig.Add(new XElement("media_type", "Audio"));
            // server_uri comes from the recorder's web server URI and device_id from the device's
            // Guid in its default format.
            toolkitConfig.Add(new XElement("server_uri", device.Recorder.WebServerUri.ToString()));
            toolkitConfig.Add(new XElement("device_id", device.DeviceId.ToString()));
            toolkitConfig.Add(new XElement("authorization", new XAttribute("method", "token"),
                new XElement("token", new XAttribute("update_key", "istoken"), loginToken)));

            return toolkitXml;
        }

        public static string ToStringWithDeclaration(this XDocument doc)
        {
            if (doc == null)
                throw new System.ArgumentNullException("doc");

            var sb = new StringBuilder();
            // A StringWriter reports UTF-16 as its encoding, so the saved declaration names utf-16
            // rather than the UTF-8 given in the XDeclaration.
            using (TextWriter tw = new StringWriter(sb, CultureInfo.CurrentCulture))
                doc.Save(tw);

            return sb.ToString();
        }
    }
}
