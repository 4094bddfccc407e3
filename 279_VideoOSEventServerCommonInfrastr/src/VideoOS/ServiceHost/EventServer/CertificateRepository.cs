using System;
using System.Globalization;
using System.IO;
using System.Xml;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServiceHost.Common;
using VideoOS.Utilities.Validation;

namespace VideoOS.ServiceHost.EventServer
{
    /// <summary>
    /// Reports whether the event server endpoints use a certificate, read from the endpoint config
    /// file in the event server's data directory.
    /// </summary>
    public sealed class CertificateRepository : ICertificateRepository
    {
        public const string ConfigurationFileDirectory = "config";
        public const string ConfigurationFileName = "ServiceEndpoints.xml";

        private const string CertificateNode = "/*/CertificateEnabled";

        private readonly string _dataDirectory;
        private readonly IFileService _fileService;
        private readonly ICommunicationServiceHostLog _communicationServiceHostLog;

        public CertificateRepository(string dataDirectory, IFileService fileService, ICommunicationServiceHostLog communicationServiceHostLog)
        {
            dataDirectory.NullCheck(nameof(dataDirectory), ".ctor");
            fileService.NullCheck(nameof(fileService), ".ctor");
            communicationServiceHostLog.NullCheck(nameof(communicationServiceHostLog), ".ctor");

            _dataDirectory = dataDirectory;
            _fileService = fileService;
            _communicationServiceHostLog = communicationServiceHostLog;
        }

        /// <summary>
        /// Rereads the file on every access. With no config file no certificate is configured; a
        /// file that cannot be read is logged and the error rethrown.
        /// </summary>
        public bool HasServerCertificate
        {
            get
            {
                var configFile = Path.Combine(_dataDirectory, ConfigurationFileDirectory, ConfigurationFileName);
                if (!_fileService.Exists(configFile))
                {
                    return false;
                }

                try
                {
                    var document = new XmlDocument() { XmlResolver = null };
                    using (var configurationFileStream = _fileService.Open(configFile, FileMode.Open, FileAccess.Read))
                    {
                        document.Load(XmlReader.Create(configurationFileStream, new XmlReaderSettings() { XmlResolver = null }));
                        return Convert.ToBoolean(document.CreateNavigator().SelectSingleNode(CertificateNode).InnerXml, CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception e)
                {
                    _communicationServiceHostLog.Error(nameof(CertificateRepository), "Error reading endpoint configuration file. Verify it has the proper format", e);
                    throw;
                }
            }
        }

        /// <inheritdoc cref="ICertificateRepository.HasCertificate" />
        public bool HasCertificate => HasServerCertificate;
    }
}
