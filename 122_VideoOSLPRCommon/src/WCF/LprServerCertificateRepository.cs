/*
 * Answers whether the LPR server has certificates enabled by reading a flag from an XML file under
 * the OEM data directory. Each read of HasCertificate opens and parses the file again, so nothing
 * is cached and edits to the file show on the next read. Any failure is logged and then rethrown
 * to the caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices;
using VideoOS.LPR.Common.OEM;
using VideoOS.ServiceHost.Common;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Common.WCF
{
    public sealed class LprServerCertificateRepository : ICertificateRepository
    {
        private readonly IFileService _fileService;
        private readonly Microsoft.Extensions.Logging.ILogger _lprLog;

        public const string ConfigurationFileDirectory = "config";
        public const string ConfigurationFileName = "ServiceEndpoints.xml";

        private const string CertificateNode = "/lprserverconfig/CertificateEnabled";
        
        public LprServerCertificateRepository(IFileService fileService, Microsoft.Extensions.Logging.ILogger lprLog)
        {
            fileService.NullCheck();
            lprLog.NullCheck();

            _lprLog = lprLog;
            _fileService = fileService;
        }

        private bool GetHasCertificate()
        {
            try
            {
                // Both the document and the reader have XmlResolver set to null, so no external
                // entities or DTDs named in the file are fetched.
                var document = new XmlDocument() { XmlResolver = null };
                var configFile = Path.Combine(OemResources.DataDirectory, ConfigurationFileDirectory, ConfigurationFileName);

                using (var configurationFileStream = _fileService.Open(configFile, FileMode.Open, FileAccess.Read))
                {
                    var xmlReader = XmlReader.Create(configurationFileStream, new XmlReaderSettings() { XmlResolver = null });
                    document.Load(xmlReader);
                    var navigator = document.CreateNavigator().CreateNavigator();
                    // Convert.ToBoolean accepts only "True" or "False", in any case and with
                    // surrounding white space; any other text throws FormatException. A missing
                    // node makes SelectSingleNode return null, and reading InnerXml from it then
                    // throws.
                    return Convert.ToBoolean(navigator.SelectSingleNode(CertificateNode).InnerXml, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                _lprLog.LogError(e, "Error reading endpoint configuration file. Verify it exists and has the proper format");
                // Rethrown with its original stack after logging, so a missing or malformed file
                // never reads as false.
                throw;
            }
        }

        public bool HasCertificate => GetHasCertificate();
    }
}
