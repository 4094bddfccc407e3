/*
 * Parses a per-site license XML document into SiteLicense objects and keeps the raw text. FromXml
 * is the entry point: it stores the input, reads it with DTD processing off, and walks Sites/Site
 * elements through compiled XPath expressions held in a shared, lock-guarded cache. Each site's
 * counts come from child element text, with unreadable values turned into Int32.MaxValue. A
 * handled parse failure leaves HasData false and Sites empty, while ToXml still returns the stored
 * input.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System;
using System.IO;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Represents a set of Sites license info
    /// </summary>
    public class SitesLicenseXml
    {
        /// <summary>
        /// Holds the raw XML exactly as passed to FromXml; ToXml returns this text rather than
        /// rebuilding it from Sites.
        /// </summary>
        private string xml;

        /// <summary>
        /// Gets the sites.
        /// </summary>
        /// <value>
        /// The sites.
        /// </value>
        public Collection<SiteLicense> Sites { get; private set; }
        /// <summary>
        /// Gets a value indicating whether this instance has valid data.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has data; otherwise, <c>false</c>.
        /// </value>
        public bool HasData { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SitesLicenseXml"/> class.
        /// </summary>
        public SitesLicenseXml()
        {
            Sites = new Collection<SiteLicense>();
            HasData = false;
            xml = string.Empty;
        }

        /// <summary>
        /// Loads an XML document and parses data from it.
        /// </summary>
        /// <param name="sitesInfoXml">XML document to load.</param>
        /// <returns>Instance of <see cref="SitesLicenseXml"/> containing data from the XML.</returns>
        public static SitesLicenseXml FromXml(string sitesInfoXml)
        {
            var siteXml = new SitesLicenseXml();

            // Null or empty input returns the default instance without parsing, so HasData is
            // false and ToXml yields an empty string.
            if (string.IsNullOrEmpty(sitesInfoXml))
            {
                return siteXml;
            }

            // Stored before parsing, so ToXml returns the input even when it cannot be parsed.
            siteXml.xml = sitesInfoXml;
            try
            {
                // The reader prohibits DTDs and has no resolver, so a document with a DOCTYPE
                // raises an XmlException, caught below.
                using (var xmlSource = new StringReader(sitesInfoXml))
                using (var xmlReader = XmlReader.Create(xmlSource, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    var xpathDoc = new XPathDocument(xmlReader);
                    var rootNavigator = xpathDoc.CreateNavigator();

                    // Sites is replaced only after the whole list is built, so an exception during
                    // the walk leaves the empty collection from the constructor.
                    siteXml.Sites = GetSitesLicenses(rootNavigator);

                    // Set for any document that parses, even one without a Sites element, in which
                    // case Sites is simply empty.
                    siteXml.HasData = true;
                }
            }
                // The server can potentially return invalid XML due to proxies, setup, or network
                // compression issues etc. The .NET framework does not handle all such
                // errors completely at this point (but might later).
            catch (XmlException)
            {
                // Each handled failure only clears HasData; other exception types reach the
                // caller.
                siteXml.HasData = false;
            }
            catch (XPathException)
            {
                siteXml.HasData = false;
            }
            catch (ArgumentException)
            {
                siteXml.HasData = false;
            }

            return siteXml;
        }

        /// <summary>
        /// Compiles each XPath once and reuses it; the key names the property and can differ from
        /// the path, as with HardwareCount reading HardwareActivated.
        /// </summary>
        private static class XPathExpressionCache
        {
            private static XPathExpression GetExpression(string key, string xpath)
            {
                // The dictionary is static and shared by every caller of FromXml, so lookup and
                // insert happen under one lock and no key is added twice.
                lock (_expressions)
                {
                    XPathExpression expression;
                    if (!_expressions.TryGetValue(key, out expression))
                    {
                        expression = XPathExpression.Compile(xpath);
                        _expressions.Add(key, expression);
                    }

                    return expression;
                }
            }

            public static XPathExpression Name
            {
                get { return GetExpression("Name", "Name"); }
            }

            public static XPathExpression Sites
            {
                get { return GetExpression("Sites", "Sites"); }
            }

            public static XPathExpression HardwareCount
            {
                get { return GetExpression("HardwareCount", "HardwareActivated"); }
            }

            public static XPathExpression ICPCount
            {
                get { return GetExpression("ICPCount", "ICPCameraFeedsActivated"); }
            }

            public static XPathExpression CameraCount
            {
                get { return GetExpression("CameraCount", "CameraFeedsActivated"); }
            }

            public static XPathExpression Site
            {
                get { return GetExpression("Site", "Site"); }
            }

            private static readonly Dictionary<string, XPathExpression> _expressions = new Dictionary<string, XPathExpression>();
        }


        /// <summary>
        /// Paths are relative to the navigator passed in, so these helpers read child elements of
        /// one Site; a missing element yields an empty string instead of null.
        /// </summary>
        private static string GetSiteName(XPathNavigator rootNavigator)
        {
            var name = rootNavigator.SelectSingleNode(XPathExpressionCache.Name);
            if (name == null)
            {
                return string.Empty;
            }

            return name.Value;
        }

        private static string GetHardwareCount(XPathNavigator rootNavigator)
        {
            var count = rootNavigator.SelectSingleNode(XPathExpressionCache.HardwareCount);
            if (count == null)
            {
                return string.Empty;
            }

            return count.Value;
        }

        private static string GetICPCameraCount(XPathNavigator rootNavigator)
        {
            var count = rootNavigator.SelectSingleNode(XPathExpressionCache.ICPCount);
            if (count == null)
            {
                return string.Empty;
            }

            return count.Value;
        }

        private static string GetCameraCount(XPathNavigator rootNavigator)
        {
            var count = rootNavigator.SelectSingleNode(XPathExpressionCache.CameraCount);
            if (count == null)
            {
                return string.Empty;
            }

            return count.Value;
        }

        private static Collection<SiteLicense> GetSitesLicenses(XPathNavigator rootNavigator)
        {
            var licenses = new List<SiteLicense>();
            // Only the first Sites element under the document root is read; without one, the
            // result is an empty collection.
            var sites = rootNavigator.SelectSingleNode(XPathExpressionCache.Sites);
            if (sites != null)
            {
                foreach (XPathNavigator site in sites.Select(XPathExpressionCache.Site))
                {
                    // Reads the Id attribute in no namespace, which comes back as an empty string
                    // when absent.
                    var id = site.GetAttribute("Id", string.Empty);
                    var name = GetSiteName(site);
                    
                    int hardwareCount;
                    // A missing element gives an empty string, which fails TryParse just like
                    // non-numeric text, so both set the count to Int32.MaxValue; an absent
                    // HardwareActivated yields 2147483647.
                    if (!int.TryParse(GetHardwareCount(site), out hardwareCount))
                    {
                        hardwareCount = Int32.MaxValue;
                    }

                    int icpCameraCount;
                    if (!int.TryParse(GetICPCameraCount(site), out icpCameraCount))
                    {
                        icpCameraCount = Int32.MaxValue;
                    }

                    int cameraCount;
                    if (!int.TryParse(GetCameraCount(site), out cameraCount))
                    {
                        cameraCount = Int32.MaxValue;
                    }


                    // Sites are kept in document order, and nothing here checks that IDs are
                    // unique.
                    licenses.Add( new SiteLicense(id, name, hardwareCount, icpCameraCount, cameraCount));
                }
            }

            return new Collection<SiteLicense>(licenses);
        }

        /// <summary>
        /// Generates the XML.
        /// </summary>
        public string ToXml()
        {
            // Returns the stored text unchanged, so edits made to the Sites collection are not
            // reflected; a default instance returns an empty string.
            if (xml != null)
            {
                return xml;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
