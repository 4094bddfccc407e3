/*
 * Rewrites the protected values of a configuration diffgram in place by passing each one through
 * the supplied delegate, so one class serves both encryption and decryption. Transform runs six
 * passes over the same document, one per table, and each pass finds that table's rows under the
 * namespace from ResolveNamespace and replaces one or two child values. The delegate's key
 * argument is null everywhere except the Hardware password, which is keyed by that row's own
 * identifier. Hardware settings are handed as text to SettingsXmlTransformer, which rewrites only
 * the matching setting values inside them.
 */
using System.Linq;
using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    internal class DiffgramEncryption : IXmlTransformation
    {
        /// <summary>
        /// Transforms the specified document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        public void Transform(XDocument doc, System.Func<string, byte[], string> method)
        {
            // Each pass edits different elements, so the order has no effect on the result; every
            // pass resolves the namespace again from the same root.
            UpdateSystemSettings(doc, method);
            UpdateHardware(doc, method);
            UpdateRecordingStorage(doc, method);
            UpdateHostedHardware(doc, method);
            UpdateHostingServer(doc, method);
            UpdateLicense(doc, method);
        }

        /// <summary>
        /// Updates the hosting server.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        private static void UpdateHostingServer(XDocument doc, System.Func<string, byte[], string> method)
        {
            // Row elements carry the data set's namespace, so each name must be qualified with it
            // or Descendants finds nothing.
            XNamespace ns = ResolveNamespace(doc);

            foreach (XElement el in doc.Descendants(ns + "HostingServer").Select(d => d))
            {
                // Each HostingServer row must contain a password child, or reading its Value
                // throws.
                el.Element(ns + "password").Value = method(el.Element(ns + "password").Value, null);
            }
        }

        /// <summary>
        /// Updates the license.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        private static void UpdateLicense(XDocument doc, System.Func<string, byte[], string> method)
        {
            XNamespace ns = ResolveNamespace(doc);

            foreach (XElement el in doc.Descendants(ns + "License").Select(d => d))
            {
                // The whole Data text of each License row is passed through the delegate as one
                // value.
                el.Element(ns + "Data").Value = method(el.Element(ns + "Data").Value, null);
            }
        }

        /// <summary>
        /// Updates the hosted hardware.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        private static void UpdateHostedHardware(XDocument doc, System.Func<string, byte[], string> method)
        {
            XNamespace ns = ResolveNamespace(doc);

            foreach (XElement el in doc.Descendants(ns + "HostedHardware").Select(d => d))
            {
                el.Element(ns + "password").Value = method(el.Element(ns + "password").Value, null);
            }
        }

        /// <summary>
        /// Updates the system settings.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        private static void UpdateSystemSettings(XDocument doc, System.Func<string, byte[], string> method)
        {
            XNamespace ns = ResolveNamespace(doc);

            // Only rows whose Name is one of these five setting names are touched, and every
            // SystemSettings row must have a Name child for this filter to run.
            foreach (XElement el in doc.Descendants(ns + "SystemSettings")
                .Where(d => d.Element(ns + "Name").Value == "AVHSPass"
                        || d.Element(ns + "Name").Value == "ActivationCredentials"
                        || d.Element(ns + "Name").Value == "SmtpPassword"
                        || d.Element(ns + "Name").Value == "LicenseRsaKey"
                        || d.Element(ns + "Name").Value == "MediaDBCertificate"))
            {
                el.Element(ns + "Setting").Value = method(el.Element(ns + "Setting").Value, null);
            }
        }

        /// <summary>
        /// Updates the hardware.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        private static void UpdateHardware(XDocument doc, System.Func<string, byte[], string> method)
        {
            XNamespace ns = ResolveNamespace(doc);

            foreach (XElement el in doc.Descendants(ns + "Hardware").Select(d => d))
            {
                // The IDHardware text must parse as a Guid, or the constructor throws a
                // FormatException and the remaining rows are left unchanged.
                var hardwareId = new System.Guid(el.Element(ns + "IDHardware").Value);
                // The Guid's 16 bytes become the key, so a password stored for one hardware row is
                // tied to that row's identifier.
                var key = hardwareId.ToByteArray();
                el.Element(ns + "EncryptedPassword").Value = method(el.Element(ns + "EncryptedPassword").Value, key);

                XElement settings = el.Element(ns + "Settings");

                // The properties child is looked up without the namespace, covering settings held
                // as nested XML rather than as escaped text.
                XElement settingsInnerXml = settings.Element("properties");
                if (settingsInnerXml == null)
                {
                    // With no nested element, the Settings text itself is treated as XML and
                    // replaced by the transformed string.
                    settings.Value = SettingsXmlTransformer.Instance.Transform(settings.Value, setting => method(setting, null));
                }
                else
                {
                    // The nested element is serialized, transformed as text, then parsed back and
                    // swapped in, so the transformed string must be well-formed XML.
                    XElement transformedSettingsInner = XDocument.Parse(SettingsXmlTransformer.Instance.Transform(settingsInnerXml.ToString(), setting => method(setting, null))).Root;
                    settingsInnerXml.ReplaceWith(transformedSettingsInner);
                }

            }
        }

        /// <summary>
        /// Updates the RecordingStorage.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        private static void UpdateRecordingStorage(XDocument doc, System.Func<string, byte[], string> method)
        {
            XNamespace ns = ResolveNamespace(doc);

            foreach (XElement el in doc.Descendants(ns + "RecordingStorage").Select(d => d))
            {
                // Both the current and the new storage password are rewritten, so each
                // RecordingStorage row needs both children.
                el.Element(ns + "encryption_password").Value = method(el.Element(ns + "encryption_password").Value, null);
                el.Element(ns + "encryption_password_new").Value = method(el.Element(ns + "encryption_password_new").Value, null);
            }
        }

        /// <summary>
        /// Resolves the namespace.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns>The resolved namespace.</returns>
        private static XNamespace ResolveNamespace(XDocument doc)
        {
            // A diffgram root may not declare a default namespace itself; in that case the data
            // set element below it supplies one.
            XNamespace ns = doc.Root.GetDefaultNamespace();
            if (ns == XNamespace.None)
            {
                // A root with no child elements yields null here.
                ns = doc.Root.Elements().FirstOrDefault()?.GetDefaultNamespace();
            }
            return ns;
        }
    }
}
