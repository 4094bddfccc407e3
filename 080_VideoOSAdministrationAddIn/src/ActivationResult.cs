/*
 * Holds an activation status and an optional error code, and converts them to and from a
 * one-element XML document. GetAsXml writes an ActivationResult element with a status attribute,
 * adding an error attribute when ErrorCode is set. LoadXml reads the same two attributes back, so
 * the pair round-trips for the five statuses GetAsXml accepts.
 */
using System;
using System.Xml;
using System.Resources;
using System.Globalization;

namespace VideoOS.Administration.AddIn
{
    internal sealed class ActivationResult
    {
        public String StatusCode { get; set; }

        public String ErrorCode { get; set; }

        public ActivationResult()
        {
            StatusCode = "Success";
        }

        public string GetAsXml()
        {
            // Only these five statuses serialize. Any other value throws NotSupportedException,
            // including null or an unlisted status that LoadXml accepted.
            switch (StatusCode)
            {
                case "Success":
                case "RequestFormatInvalid":
                case "InternalServerError": 
                case "LicenseNotAllowed":
                case "AccessDenied": 
                    {
                        if (ErrorCode == null)
                        {
                            return String.Format(CultureInfo.InvariantCulture, @"<?xml version=""1.0"" encoding=""utf-8""?><ActivationResult status=""{0}"" />", StatusCode);
                        }

                        return String.Format(CultureInfo.InvariantCulture, @"<?xml version=""1.0"" encoding=""utf-8""?><ActivationResult status=""{0}"" error=""{1}"" />", StatusCode, ErrorCode);
                    }
                default:
                    throw new NotSupportedException("The specified status code is not supported. Status Code: " + StatusCode);
            }
        }

        public void LoadXml(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml);

            XmlNode statusCodeAttr = xmlDoc.SelectSingleNode("/ActivationResult/@status");
            if (statusCodeAttr == null)
            {
               throw new FormatException("status attribute is missing.");
            }

            StatusCode = statusCodeAttr.InnerText;

            XmlNode errorCodeAttr = xmlDoc.SelectSingleNode("/ActivationResult/@error");
            // An empty error attribute becomes null, so a later GetAsXml omits the attribute
            // instead of writing error="".
            if (errorCodeAttr == null || errorCodeAttr.Value.Length == 0)
            {
                ErrorCode = null;
                return;
            }
            
            ErrorCode = errorCodeAttr.Value;
        }
    }
}
