/*
 * Builds the alarm notification XML with an authentication part and one alarm element per alarm.
 * PrepareForSend then validates it against a schema embedded in the assembly and produces the two
 * form fields that CUDAClient posts: the base64 notification text and the checksum. Validation
 * problems are only logged, so the document is still sent. The schema stream is opened once in the
 * constructor and rewound before each validation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using VideoOS.Utilities.Diagnostics.Logging;
using VideoOS.Utilities.Validation;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    //Builds the xml document for the alarm notification that will be sent to the CUDA system
    public class NotificationBuilder : INotificationBuilder
    {
        private readonly IEnvironmentProvider _environmentProvider;
        private readonly ILogger _logger;

        /// <summary>
        /// Stays open for the builder's lifetime. GetManifestResourceStream returns null if the
        /// resource name does not match, and PrepareForSend would then fail when setting Position.
        /// </summary>
        private readonly Stream _xsdStream;

        public NotificationBuilder(IEnvironmentProvider environmentProvider, ILogger logger)
        {
            _environmentProvider = environmentProvider;
            _logger = logger;
            _xsdStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(NotificationXsdPath);
        }

        public XDocument BuildNotification(IList<CUDAAlarm> alarms)
        {
            alarms.NullCheck();
            var declaration = new XDeclaration("1.0", "UTF-8", "yes");
            // An empty alarm list still produces an empty alarms element.
            XElement element = new XElement(Notification,
                new XElement("authentication",
                    new XElement("slc", _environmentProvider.SLC),
                    new XElement("siteId", _environmentProvider.SiteId)),
                new XElement("alarms",
                    alarms.Select(alarm => new XElement("alarm",
                        new XElement("type", alarm.Type),
                        new XElement("code", alarm.Code),
                        new XElement("value", alarm.Value)))));
            var doc = new XDocument(declaration, element);
            return doc;
        }

        public List<KeyValuePair<string, string>> PrepareForSend(XDocument xml, string checkSum)
        {
            xml.NullCheck();


            var schemaSet = new XmlSchemaSet();
            // Rewinds the stream because the previous validation left it at the end, and the
            // schema would otherwise read nothing.
            _xsdStream.Position = 0;
            using (var xsdReader = XmlReader.Create(_xsdStream))
            {
                schemaSet.Add(null, xsdReader);
            }

            // The handler logs instead of throwing, so a document that fails validation continues
            // to be encoded and returned.
            xml.Validate(schemaSet, (sender, args) =>
            {
                var logString = $"XML validation error : {(args != null ? args.Message : "<null>")}";
                _logger.Log(true, logString);
            });
            

            _logger.Log(false, $"Notification payload : {xml}");
            _logger.Log(false, "Checksum payload : " + checkSum);
            var notificationTuples = new List<KeyValuePair<string, string>>();

            // Encodes the UTF-8 text without the declaration, which is the same text CUDAClient
            // hashes for the checksum.
            var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(xml.ToString(SaveOptions.None)));
            var cs = checkSum;
            notificationTuples.Add(new KeyValuePair<string, string>(Notification, base64));

            notificationTuples.Add(new KeyValuePair<string, string>(CheckSum, cs));

            return notificationTuples;
        }

        public const string NotificationXsdPath = "VideoOS.CUDAPlugin.CUDAComm.CUDANotification.xsd";
        public const string Notification = "notification";
        public const string CheckSum = "checksum";

        public const string CudaNotifyEndPoint = "/cuda/1.0/notify";
    }
}
