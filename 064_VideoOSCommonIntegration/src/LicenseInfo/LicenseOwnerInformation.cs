/*
 * Reads customer and support-plan details from an owner XML fragment into read-only properties,
 * and keeps the raw text so ToXml can return it. FromXml is the only way data gets in. It starts
 * from a default instance, parses the text once into an XPathDocument and runs one small getter
 * per property against the root navigator. The getters share a nested cache that compiles each
 * XPath expression once and reuses it on later calls. The three caught exception kinds are
 * reported through CustomerErrorMessage instead of thrown, and in that case HasData stays false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Hold the owner information.
    /// </summary>
    public class LicenseOwnerInformation
    {
        /// <summary>
        /// Error message to show if no license were found in the current step.
        /// </summary>
        public string CustomerErrorMessage { get; private set; }

        /// <summary>
        /// Customer name
        /// </summary>
        public string CustomerName { get; private set; }

        /// <summary>
        /// Contact name
        /// </summary>
        public string ContactName { get; private set; }

        /// <summary>
        /// Contact address
        /// </summary>
        public string ContactAddress { get; private set; }

        /// <summary>
        /// Contact E-mail
        /// </summary>
        public string ContactEmail { get; private set; }

        /// <summary>
        /// Contact Phone
        /// </summary>
        public string ContactPhone { get; private set; }

        /// <summary>
        /// Support plan date
        /// </summary>
        public DateTime SupportPlanDate { get; private set; }

        /// <summary>
        /// Care premium expiry date
        /// </summary>
        public DateTime CarePremiumExpiryDate { get; private set; }

        /// <summary>
        /// Care ID
        /// </summary>
        public string CareId { get; private set; }

        /// <summary>
        /// Care level
        /// </summary>
        public string CareLevel { get; private set; }

        /// <summary>
        /// Edit owner link
        /// </summary>
        public string EditOwnerLink { get; private set; }

        /// <summary>
        /// Return true if there is data in the object
        /// </summary>
        public bool HasData { get; private set; }

        /// <summary>
        /// Raw owner XML. It is set only after every property has been read, so ToXml returns text
        /// only for a fully parsed fragment.
        /// </summary>
        private string xml;

        /// <summary>
        /// Create a LicenseOwnerInformation object instances with default values
        /// </summary>
        public LicenseOwnerInformation()
        {
            // Defaults are set before any parsing. An instance from empty input, or from XML that
            // fails to load, therefore still shows N/A text and open-ended dates.
            SetDefault();
            CustomerErrorMessage = string.Empty;
            xml = string.Empty;
        }

        /// <summary>
        /// Placeholder values for when no owner data exists. EditOwnerLink is not set here, so it
        /// stays null until FromXml parses successfully, and HasData keeps its default of false.
        /// </summary>
        private void SetDefault()
        {
            ContactName = "N/A";
            CustomerName = "N/A";
            ContactAddress = "N/A";
            ContactEmail = "N/A";
            ContactPhone = "N/A";
            // DateTime.MaxValue is also what GetExpiryDate returns for a missing or unparsable
            // date, so both the default path and the parse path use the same value to mean "no
            // date".
            SupportPlanDate = DateTime.MaxValue;
            CarePremiumExpiryDate = DateTime.MaxValue;
            CareId = "N/A";
            CareLevel = "N/A";
        }

        /// <summary>
        /// Compiled expressions stored per key. Every property below goes through GetExpression, so
        /// each path is compiled only on first use and reused by later FromXml calls.
        /// </summary>
        private static class XPathExpressionCache
        {
            /// <summary>
            /// Static, so it is shared by all threads that call FromXml; every access therefore
            /// goes through the lock below.
            /// </summary>
            private static System.Collections.Generic.Dictionary<string, XPathExpression> _expressions =
                new System.Collections.Generic.Dictionary<string, XPathExpression>();

            private static XPathExpression GetExpression(string key, string xpath)
            {
                // The lock covers both the lookup and the add. Two threads asking for the same key
                // at once therefore cannot both try to add it, which would make Dictionary.Add
                // throw.
                lock (_expressions)
                {
                    XPathExpression expr;
                    // The key, not the path, identifies the entry. A later call with the same key
                    // but a different path would get the first compiled expression back.
                    if (!_expressions.TryGetValue(key, out expr))
                    {
                        expr = XPathExpression.Compile(xpath);
                        _expressions.Add(key, expr);
                    }

                    return expr;
                }
            }

            /// <summary>
            /// These paths are relative to the document root, so they match only when the
            /// fragment's document element is named Customer. Otherwise every lookup finds nothing
            /// and the properties end up as empty strings or MaxValue.
            /// </summary>
            public static XPathExpression CustomerName => 
                GetExpression("CustomerName", "Customer/Name");
            public static XPathExpression ContactName => 
                GetExpression("ContactName", "Customer/Contact/Name");
            public static XPathExpression ContactEmail => 
                GetExpression("ContactEmail", "Customer/Contact/Email");
            public static XPathExpression CustomerStreet => 
                GetExpression("CustomerStreet", "Customer/Street");
            public static XPathExpression CustomerCity => 
                GetExpression("CustomerCity", "Customer/City");
            public static XPathExpression CustomerZip => 
                GetExpression("CustomerZip", "Customer/Zip");
            public static XPathExpression CustomerState => 
                GetExpression("CustomerState", "Customer/State");
            public static XPathExpression CustomerCountry => 
                GetExpression("CustomerCountry", "Customer/Country");
            public static XPathExpression ContactPhone => 
                GetExpression("ContactPhone", "Customer/Contact/Phone");
            /// <summary>
            /// Both date paths sit under the PMA element and both are read through GetExpiryDate.
            /// </summary>
            public static XPathExpression Pma => 
                GetExpression("Pma", "Customer/PMA/Expire");
            public static XPathExpression Premium => 
                GetExpression("Premium", "Customer/PMA/PremiumExpire");
            public static XPathExpression CareId => 
                GetExpression("CareId", "Customer/PMA/Id");
            public static XPathExpression CareLevel => 
                GetExpression("CareLevel", "Customer/PMA/Level");
            public static XPathExpression EditOwnerLink => 
                GetExpression("EditOwnerLink", "Customer/EditOwnerLink");
        }

        private static DateTime GetPma(XPathNavigator rootNavigator)
        {
            return GetExpiryDate(rootNavigator, XPathExpressionCache.Pma);
        }

        private static DateTime GetPremiumExpiry(XPathNavigator rootNavigator)
        {
            return GetExpiryDate(rootNavigator, XPathExpressionCache.Premium);
        }

        private static DateTime GetExpiryDate(XPathNavigator rootNavigator, XPathExpression expiryDateTypeExpression)
        {
            DateTime result;

            // A missing node and text that does not parse both fall through to MaxValue, so the
            // result does not show which of the two happened.
            XPathNavigator navigator = rootNavigator.SelectSingleNode(expiryDateTypeExpression);
            // Parsing uses the invariant culture, so the same text gives the same date whatever
            // the machine's locale is.
            if ((navigator != null) &&
                DateTime.TryParse(navigator.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                // SpecifyKind relabels the value as UTC without shifting the clock time: date-only
                // text parses to midnight and stays midnight, now marked UTC. Text with an offset
                // is first converted to local time by TryParse and then relabeled, so its hours
                // differ from the text by the local offset.
                return DateTime.SpecifyKind(result, DateTimeKind.Utc);
            }

            return DateTime.MaxValue;
        }

        /// <summary>
        /// A missing element gives an empty string here, unlike the N/A default used when no XML is
        /// passed at all.
        /// </summary>
        private static string GetEditOwnerLink(XPathNavigator rootNavigator)
        {
            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.EditOwnerLink);
            if (navigator == null)
            {
                return string.Empty;
            }

            return navigator.Value;
        }

        /// <summary>
        /// An element that is present but empty also yields an empty string, so callers cannot tell
        /// it from a missing element.
        /// </summary>
        private static string GetContactPhone(XPathNavigator rootNavigator)
        {
            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.ContactPhone);
            if (navigator == null)
            {
                return string.Empty;
            }

            return navigator.Value;
        }

        private static string GetContactEmail(XPathNavigator rootNavigator)
        {
            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.ContactEmail);
            if (navigator == null)
            {
                return string.Empty;
            }

            return navigator.Value;
        }

        /// <summary>
        /// Builds a three-line address from five optional elements, reading each missing one as an
        /// empty string.
        /// </summary>
        private static string GetCustomerAddress(XPathNavigator rootNavigator)
        {
            string streetName;
            string zip;
            string cityName;
            string state;
            string country;

            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CustomerStreet);
            streetName = navigator != null ? navigator.Value : string.Empty;

            navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CustomerZip);
            zip = navigator != null ? navigator.Value : string.Empty;

            navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CustomerCity);
            cityName = navigator != null ? navigator.Value : string.Empty;

            navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CustomerState);
            state = navigator != null ? navigator.Value : string.Empty;

            navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CustomerCountry);
            country = navigator != null ? navigator.Value : string.Empty;

            // The space inside lines two and three is dropped only when the first part is empty.
            // For example, street S, empty zip, city C, state T and country K give "S", "C" and "T
            // K" on three lines. If zip is Z and city is empty, line two becomes "Z " with a
            // trailing space.
            string[] lines =
            {
                "{0}",
                string.IsNullOrEmpty(zip) ? "{1}{2}" : "{1} {2}",
                string.IsNullOrEmpty(state) ? "{3}{4}" : "{3} {4}"
            };

            // Lines are joined with the platform newline and empty lines are kept, so a fragment
            // with no address elements still produces two line breaks rather than an empty string.
            string template = string.Join(Environment.NewLine, lines);

            // Element text goes in as format arguments, not into the template, so braces inside an
            // address cannot break string.Format. The culture has no effect because every argument
            // is already a string.
            return string.Format(CultureInfo.CurrentCulture, template, streetName, zip, cityName, state, country);
        }

        private static string GetCustomerName(XPathNavigator rootNavigator)
        {
            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CustomerName);
            if (navigator == null)
            {
                return string.Empty;
            }

            return navigator.Value;
        }

        private static string GetContactName(XPathNavigator rootNavigator)
        {
            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.ContactName);
            if (navigator == null)
            {
                return string.Empty;
            }

            return navigator.Value;
        }

        private static string GetCareId(XPathNavigator rootNavigator)
        {
            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CareId);
            if (navigator == null)
            {
                return string.Empty;
            }

            return navigator.Value;
        }

        private static string GetCareLevel(XPathNavigator rootNavigator)
        {
            XPathNavigator navigator = rootNavigator.SelectSingleNode(XPathExpressionCache.CareLevel);
            if (navigator == null)
            {
                return string.Empty;
            }

            return navigator.Value;
        }

        /// <summary>
        /// Create instance based on xml
        /// </summary>
        /// <param name="ownerXml">Owner xml part</param>
        /// <returns>LicenseOwnerInformation object</returns>
        public static LicenseOwnerInformation FromXml(string ownerXml)
        {
            // Created first so that every return path, including the error paths, hands back an
            // object with default values.
            LicenseOwnerInformation ownerInformation = new LicenseOwnerInformation();
            // Null or empty input returns the defaults with HasData false and an empty
            // CustomerErrorMessage.
            if (string.IsNullOrEmpty(ownerXml))
            {
                return ownerInformation;
            }

            try
            {
                // The fragment is loaded into a read-only XPathDocument once, and every getter
                // then queries the same root navigator.
                using (StringReader sr = new StringReader(ownerXml))
                {
                    var xpathDocument = new XPathDocument(sr);
                    XPathNavigator rootNavigator = xpathDocument.CreateNavigator();

                    // Properties are assigned one after another. If a later getter throws a caught
                    // exception, the values already assigned stay, while HasData, xml and the
                    // remaining defaults keep their earlier values.
                    ownerInformation.ContactName = GetContactName(rootNavigator);
                    ownerInformation.CustomerName = GetCustomerName(rootNavigator);
                    ownerInformation.ContactAddress = GetCustomerAddress(rootNavigator);
                    ownerInformation.ContactEmail = GetContactEmail(rootNavigator);
                    ownerInformation.ContactPhone = GetContactPhone(rootNavigator);
                    ownerInformation.EditOwnerLink = GetEditOwnerLink(rootNavigator);
                    ownerInformation.SupportPlanDate = GetPma(rootNavigator);
                    ownerInformation.CarePremiumExpiryDate = GetPremiumExpiry(rootNavigator);
                    ownerInformation.CareId = GetCareId(rootNavigator);
                    ownerInformation.CareLevel = GetCareLevel(rootNavigator);
                    // HasData and xml are set last, so they become true and non-empty only when
                    // every getter has finished without an exception.
                    ownerInformation.HasData = true;
                    ownerInformation.xml = ownerXml;
                }
            }
            catch (XmlException ex)
            {
                // Malformed XML fails in the XPathDocument constructor before any property is set,
                // so the object keeps all its defaults and only gains this message.
                ownerInformation.CustomerErrorMessage = ex.Message;
            }
            catch (XPathException ex)
            {
                ownerInformation.CustomerErrorMessage = ex.Message;
            }
            catch (ArgumentException ex)
            {
                // Only these three exception types become a message. Any other exception leaves
                // FromXml and reaches the caller.
                ownerInformation.CustomerErrorMessage = ex.Message;
            }

            return ownerInformation; // Defaults to objects default values if license information does not exists
        }

        /// <summary>
        /// Returns Xml of owner
        /// </summary>
        /// <returns>Xml of owner</returns>
        public string ToXml()
        {
            // Returns the text exactly as passed to a successful FromXml, not XML rebuilt from the
            // properties. N/A defaults and the formatted address are therefore never written back
            // into it.
            return xml != null ? xml : string.Empty;
        }
    }
}
