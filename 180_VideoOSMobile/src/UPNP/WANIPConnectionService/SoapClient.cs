using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Upnp.WANIPConnectionService
{
    /// <summary>Sends UPnP SOAP actions to one service control URL.</summary>
    public interface ISoapClient
    {
        /// <summary>Sends the action and reads its response arguments; a SOAP fault throws.</summary>
        TResponse SendCommand<TRequest, TResponse>(TRequest request, string actionName) where TResponse : new();

        /// <summary>Sends an action that answers no arguments; true when the device accepted it.</summary>
        bool SendCommand<TRequest>(TRequest request, string actionName);
    }

    public interface ISoapClientFactory
    {
        ISoapClient Create(string serviceNamespace, string serviceUrl, SoapMessageSerializer serializer);
    }

    /// <summary>
    /// Writes a UPnP action as a SOAP 1.1 envelope (each public property of the request an
    /// argument element, in declaration order) and reads the arguments of the action's response
    /// element into the properties of the same names.
    /// </summary>
    public class SoapMessageSerializer
    {
        private const string EnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string EncodingStyle = "http://schemas.xmlsoap.org/soap/encoding/";
        private readonly string _serviceNamespace;

        public SoapMessageSerializer(string serviceNamespace)
        {
            _serviceNamespace = serviceNamespace;
        }

        /// <summary>The SOAPACTION header of an action: "namespace#action".</summary>
        public string SoapAction(string actionName) => $"\"{_serviceNamespace}#{actionName}\"";

        public string Serialize<TRequest>(TRequest request, string actionName)
        {
            XNamespace s = EnvelopeNamespace;
            XNamespace u = _serviceNamespace;
            var action = new XElement(u + actionName, new XAttribute(XNamespace.Xmlns + "u", _serviceNamespace));
            foreach (var property in typeof(TRequest).GetProperties())
            {
                action.Add(new XElement(property.Name, ToText(property.GetValue(request))));
            }
            var envelope = new XElement(s + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", EnvelopeNamespace),
                new XAttribute(s + "encodingStyle", EncodingStyle),
                new XElement(s + "Body", action));
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + envelope.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>A SOAP fault throws with its UPnP error code and description.</summary>
        public TResponse Deserialize<TResponse>(string response, string actionName) where TResponse : new()
        {
            XDocument doc;
            using (var reader = XmlReader.Create(new StringReader(response), SecurityXmlReaderSettings.Settings))
            {
                doc = XDocument.Load(reader);
            }
            var body = doc.Root?.Element(XName.Get("Body", EnvelopeNamespace)) ?? throw new InvalidDataException("No SOAP body");
            var fault = body.Element(XName.Get("Fault", EnvelopeNamespace));
            if (fault != null)
            {
                var code = fault.Descendants().FirstOrDefault(e => e.Name.LocalName == "errorCode")?.Value;
                var description = fault.Descendants().FirstOrDefault(e => e.Name.LocalName == "errorDescription")?.Value;
                throw new InvalidOperationException($"{actionName} failed: UPnP error {code} {description}");
            }
            var actionResponse = body.Element(XName.Get(actionName + "Response", _serviceNamespace))
                ?? throw new InvalidDataException($"No {actionName}Response in the SOAP body");

            var result = new TResponse();
            foreach (var property in typeof(TResponse).GetProperties().Where(p => p.CanWrite))
            {
                var argument = actionResponse.Elements().FirstOrDefault(e => e.Name.LocalName == property.Name);
                if (argument != null)
                {
                    property.SetValue(result, FromText(argument.Value, property.PropertyType));
                }
            }
            return result;
        }

        /// <summary>UPnP booleans are 1 and 0.</summary>
        private static string ToText(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case bool b: return b ? "1" : "0";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(bool))
            {
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
