/*
 * Loads the failover config XML once through the file service and exposes typed properties over
 * elements under the root. Each property reads or writes one named child of the server or
 * failoverservice section. Writes only change the in-memory document, and nothing reaches disk
 * until SaveSettings. Writing creates a missing section or element, while reading a missing one
 * yields null. Every access goes through Root, which throws when the root element is absent.
 */
using System;
using System.Globalization;
using System.Xml;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Vms.Utilities.Oem;

namespace Failover.UACParts
{
    /// <summary>
    /// The settings of the failover server's config file (root element recorderfailoverconfig, with
    /// the server and failoverservice sections that the failover service reads) that the
    /// registrars change. The file is read on construction and written back whole by SaveSettings.
    /// </summary>
    public class FailoverConfigSettings
    {
        private const string ServerSection = "server";
        private const string FailoverServiceSection = "failoverservice";

        private readonly IFileService _fileService;
        private readonly XmlDocument _document = new XmlDocument();

        public FailoverConfigSettings(IFileService fileService, IFailoverServerResources oemFailoverResources)
        {
            _fileService = fileService;
            FailoverConfigPath = oemFailoverResources.ConfigFilePath;
            // Invalid XML throws here. The file is never re-read, so SaveSettings overwrites any
            // changes made to it since construction.
            _document.LoadXml(_fileService.ReadAllText(FailoverConfigPath));
        }

        public string FailoverConfigPath { get; }

        public string ServerHostName
        {
            get => Read(ServerSection, "address");
            set => Write(ServerSection, "address", value);
        }

        public int ServerPort
        {
            // A missing element gives null and int.Parse throws; a non-number throws a
            // FormatException. Invariant culture keeps 8080 parsing the same under any locale.
            get => int.Parse(Read(ServerSection, "port"), CultureInfo.InvariantCulture);
            set => Write(ServerSection, "port", value.ToString(CultureInfo.InvariantCulture));
        }

        public string AuthorizationServerAddress
        {
            get => Read(ServerSection, "authorizationserveraddress");
            set => Write(ServerSection, "authorizationserveraddress", value);
        }

        public bool EncryptionEnabled
        {
            // A missing or unparsable value reads as false. XmlConvert writes lowercase true or
            // false, which bool.TryParse reads back.
            get => bool.TryParse(Read(ServerSection, "SecureCommunicationEnabled"), out var enabled) && enabled;
            set => Write(ServerSection, "SecureCommunicationEnabled", XmlConvert.ToString(value));
        }

        public string ServerCertificateHash
        {
            get => Read(ServerSection, "CertificateHash");
            set => Write(ServerSection, "CertificateHash", value);
        }

        public string ClientRegistrationId
        {
            get => Read(FailoverServiceSection, "ClientRegistrationId");
            set => Write(FailoverServiceSection, "ClientRegistrationId", value);
        }

        public int RestAPIPort
        {
            get => int.Parse(Read(FailoverServiceSection, "restapiport"), CultureInfo.InvariantCulture);
            set => Write(FailoverServiceSection, "restapiport", value.ToString(CultureInfo.InvariantCulture));
        }

        /// <exception cref="XmlException">The settings could not be written as XML.</exception>
        public void SaveSettings()
        {
            // The document is rendered to a string first and then handed to the file service in a
            // single write.
            var settings = new XmlWriterSettings { Indent = true };
            using (var text = new System.IO.StringWriter(CultureInfo.InvariantCulture))
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    _document.Save(writer);
                }
                // This runs after the XmlWriter is disposed, so all of its buffered output has
                // reached the StringWriter.
                _fileService.WriteAllText(FailoverConfigPath, text.ToString());
            }
        }

        /// <summary>
        /// The text of section/name, or null when either is absent.
        /// </summary>
        private string Read(string section, string name)
        {
            // Names are matched case-sensitively against the first child element with that name,
            // so "port" and "Port" are different settings.
            return Root[section]?[name]?.InnerText;
        }

        private void Write(string section, string name, string value)
        {
            // A new section or element is appended as the last child.
            var sectionElement = Root[section] ?? (XmlElement)Root.AppendChild(_document.CreateElement(section));
            var element = sectionElement[name] ?? (XmlElement)sectionElement.AppendChild(_document.CreateElement(name));
            // Null is stored as empty text, so a later read returns an empty string, not null.
            element.InnerText = value ?? string.Empty;
        }

        /// <summary>
        /// This is evaluated on every access and looks up the root by name each time.
        /// </summary>
        private XmlElement Root => _document["recorderfailoverconfig"]
            ?? throw new XmlException(FormattableString.Invariant($"{FailoverConfigPath} has no recorderfailoverconfig root element."));
    }
}
