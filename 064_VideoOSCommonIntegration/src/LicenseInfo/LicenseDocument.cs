/*
 * Wraps a signed licence XML and answers licence questions from it. The constructor parses the
 * text with DTDs forbidden, checks that one enveloped signature covers the whole document and
 * verifies it against the licence public key; only then does it keep the root element. After that,
 * every property and method runs XPath queries against that root on each call, with no caching.
 * Missing elements give null, 0, DateTime.MinValue or empty collections rather than errors.
 * Hardware is found by the hash of its MAC address, compared with the Key of HardwareCollection
 * and ICPCollection entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.Xml;
using System.Xml;
using VideoOS.Common.Crypto;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;
using VideoOS.Licensing.Keys;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// A licence document: the plain XML of a licence, signed as a whole (enveloped XML signature)
    /// with the licence key whose public half is <see cref="PublicKeyStore.LicKeyAsXml"/>. A document
    /// that has no signature, or whose signature does not verify against that key, is refused.
    /// Its elements follow the licence request (SLC, Software/Product, Software/Features/Feature with
    /// Parameters/Parameter, HardwareGracePeriod, Recorders, HardwareCollection/Hardware with Key,
    /// Cameras and dlk, ICPCollection/ICP, Feeds/Feed, ICPFeeds/Feed, Whitelist, Sites, Properties),
    /// with Issued, Expires and Activated dates in the "u" format.
    /// </summary>
    internal sealed class LicenseDocument : ILicenseDocument
    {
        /// <summary>
        /// The only state; it is assigned only after the signature has verified, and all XPath
        /// expressions are relative to it.
        /// </summary>
        private readonly XmlElement _root;

        public LicenseDocument(string plainTextLicense)
        {
            // Null and empty text are refused before parsing, with the same error number as
            // malformed XML.
            if (string.IsNullOrEmpty(plainTextLicense))
                throw new LicenseException("The license is empty", LicenseErrorNumber.InvalidLicenseFile);

            // PreserveWhitespace keeps the text exactly as it was signed; dropping whitespace
            // would change the canonical form and make a valid signature fail.
            var document = new XmlDocument { XmlResolver = null, PreserveWhitespace = true };
            try
            {
                // DtdProcessing.Prohibit makes any DOCTYPE raise XmlException, which the catch
                // below turns into InvalidLicenseFile like any other parse error.
                using (var reader = XmlReader.Create(new StringReader(plainTextLicense), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    document.Load(reader);
                }
            }
            catch (XmlException exception)
            {
                throw new LicenseException("The license is not valid XML", LicenseErrorNumber.InvalidLicenseFile, exception);
            }

            // Verification runs before _root is set, so a licence that fails it never yields an
            // object.
            VerifySignature(document);
            _root = document.DocumentElement;
        }

        /// <summary>
        /// Refuses a licence without a signature of the whole document, or whose signature does not
        /// verify with the licence public key.
        /// </summary>
        private static void VerifySignature(XmlDocument document)
        {
            // The search covers the whole document, so a second Signature anywhere, or a single
            // one that is not a direct child of the root, is refused.
            XmlNodeList signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count != 1 || signatures[0].ParentNode != document.DocumentElement)
                throw new LicenseException("The license is not signed", LicenseErrorNumber.InvalidSignatureXml);

            var signedXml = new SignedXml(document);
            signedXml.LoadXml((XmlElement)signatures[0]);
            // Exactly one reference with an empty Uri is allowed; in XML-DSig that reference means
            // the whole containing document, so a signature covering only part of the licence is
            // refused.
            if (signedXml.SignedInfo.References.Count != 1 || ((Reference)signedXml.SignedInfo.References[0]).Uri != string.Empty)
                throw new LicenseException("The license signature does not cover the license", LicenseErrorNumber.InvalidSignatureXml);

            try
            {
                // Failures reported as SecurityException become InvalidSignature; other exception
                // types pass through unchanged.
                new XmlSignatureHelper(PublicKeyStore.LicKeyAsXml).VerifyXmlDocument(document);
            }
            catch (SecurityException exception)
            {
                throw new LicenseException("The license signature is invalid", LicenseErrorNumber.InvalidSignature, exception);
            }
        }

        /// <summary>
        /// Returns null when the path matches nothing, which the properties built on it pass on.
        /// </summary>
        private string Text(string xpath)
        {
            return _root.SelectSingleNode(xpath)?.InnerText;
        }

        private int Number(string xpath)
        {
            int value;
            // Missing or non-integer text gives 0: "12" gives 12, while "abc" or an absent element
            // gives 0.
            return int.TryParse(Text(xpath), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static DateTime Date(string text)
        {
            if (string.IsNullOrEmpty(text))
                return DateTime.MinValue;
            // The "u" pattern is yyyy-MM-dd HH:mm:ssZ; AdjustToUniversal keeps the result in UTC
            // so it compares with DateTime.UtcNow. Null or empty text gives MinValue, and
            // malformed text throws FormatException.
            return DateTime.ParseExact(text, "u", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        private XmlNode Feature(string featureName)
        {
            if (featureName == null)
                throw new ArgumentNullException(nameof(featureName));
            // The Name match is exact and case-sensitive, and the first matching feature wins;
            // every feature query goes through here, so all of them throw on a null name.
            return _root.SelectNodes("Software/Features/Feature").Cast<XmlNode>()
                .FirstOrDefault(f => f.Attributes?["Name"]?.Value == featureName);
        }

        private IEnumerable<XmlNode> Hardware(bool isInterconnected)
        {
            // Plain and interconnected hardware live under different paths; the flag picks one of
            // them.
            return _root.SelectNodes(isInterconnected ? "ICPCollection/ICP" : "HardwareCollection/Hardware").Cast<XmlNode>();
        }

        private XmlNode HardwareByKey(string macAddressHash)
        {
            // Searches HardwareCollection first and ICPCollection second, comparing Key without
            // case; the first match wins.
            return Hardware(false).Concat(Hardware(true))
                .FirstOrDefault(h => string.Equals(h.SelectSingleNode("Key")?.InnerText, macAddressHash, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the text of the named InfoOnlyFeature, or null when there is none.
        /// </summary>
        private string InfoOnlyFeature(string name)
        {
            return _root.SelectNodes("Software/InfoOnlyFeatures/InfoOnlyFeature").Cast<XmlNode>()
                .FirstOrDefault(f => f.Attributes?["Name"]?.Value == name)?.InnerText;
        }

        private ReadOnlyCollection<string> FeedNames(string xpath)
        {
            // Feeds use a lowercase name attribute, unlike the capitalised Name on features; feeds
            // without one are left out.
            return new ReadOnlyCollection<string>(_root.SelectNodes(xpath).Cast<XmlNode>().Select(f => f.Attributes?["name"]?.Value).Where(n => n != null).ToList());
        }

        public Collection<ILicenseProperty> AllLicenseProperties
        {
            get
            {
                // Attributes that are missing reach the factory as null, so each Property element
                // yields one entry.
                return new Collection<ILicenseProperty>(_root.SelectNodes("Properties/Property").Cast<XmlNode>()
                    .Select(p => LicenseFactory.CreateNewLicenseProperty(p.Attributes?["Type"]?.Value, p.Attributes?["Name"]?.Value, p.InnerText)).ToList());
            }
        }

        /// <summary>
        /// OuterXml includes the Sites element itself; without it the result is an empty string,
        /// not null.
        /// </summary>
        public string Sites => _root.SelectSingleNode("Sites")?.OuterXml ?? string.Empty;
        public string CustomerData => Text("CustomerData");
        public DateTime Issued => Date(Text("Issued"));
        public string SoftwareLicenseCode => Text("SLC");
        public string SoftwareLicenseCodeEnvironment => _root.SelectSingleNode("SLC")?.Attributes?["Environment"]?.Value;
        public string CustomerName => Text("CustomerName");
        public string EncryptedSlc => Text("EncryptedSLC");
        /// <summary>
        /// With no Expires element the licence never expires (MaxValue); an empty Expires element
        /// goes through Date and gives MinValue, so the licence counts as expired.
        /// </summary>
        public DateTime ExpiryDate => Text("Expires") == null ? DateTime.MaxValue : Date(Text("Expires"));
        public DateTime ActivatedDate => Date(Text("Activated"));
        /// <summary>
        /// Strict comparison: at the exact expiry moment the licence is not yet expired.
        /// </summary>
        public bool IsLicenseExpired => DateTime.UtcNow > ExpiryDate;
        public string ProductName => _root.SelectSingleNode("Software/Product")?.Attributes?["Name"]?.Value;
        public string ProductVersion => _root.SelectSingleNode("Software/Product")?.Attributes?["Version"]?.Value;
        public string ProductSku => _root.SelectSingleNode("Software/Product")?.Attributes?["SKU"]?.Value;
        public string SoftwareUpgradePlanExpireDate => InfoOnlyFeature("FinalExpirationDate");
        public string DrarivelPluginLicenseXml => InfoOnlyFeature("DRARIVELPluginLicenseXML");
        /// <summary>
        /// The element is optional and gives 0 when absent, but its Count attribute is parsed
        /// strictly with invariant culture.
        /// </summary>
        public int RecorderLicenseCount => _root.SelectSingleNode("Recorders") is XmlElement recorders ? int.Parse(recorders.GetAttribute("Count"), CultureInfo.InvariantCulture) : 0;
        public int ChannelLicenseCount => _root.SelectSingleNode("DeviceChannels") is XmlElement channels ? int.Parse(channels.GetAttribute("Count"), CultureInfo.InvariantCulture) : 0;
        /// <summary>
        /// Counts only HardwareCollection entries; interconnected hardware is counted by
        /// GetHardwareCount(true).
        /// </summary>
        public int HardwareLicenseCount => Hardware(false).Count();
        public int HardwareGracePeriod => Number("HardwareGracePeriod");
        public int TotalActivatedHardwareLicenses => Number("HardwareActivated");
        public int TotalActivatedCameraLicenses => Number("CameraFeedsActivated");
        public int TotalActivatedICPCameraLicenses => Number("ICPCameraFeedsActivated");
        public int TotalActivatedCalvavelCameraLicenses => Number("CalvavelCameraFeedsActivated");

        public ReadOnlyCollection<string> AllFeatureNames
        {
            get
            {
                return new ReadOnlyCollection<string>(_root.SelectNodes("Software/Features/Feature").Cast<XmlNode>()
                    .Select(f => f.Attributes?["Name"]?.Value).Where(n => n != null).ToList());
            }
        }

        public ReadOnlyCollection<string> FeedTypes => FeedNames("Feeds/Feed");
        public ReadOnlyCollection<string> ICPFeedTypes => FeedNames("ICPFeeds/Feed");

        public IReplacementLimit ReplacementLimit
        {
            get
            {
                // With no ReplacementLimit element the factory's defaults apply; otherwise all
                // three attributes are parsed.
                var limit = _root.SelectSingleNode("ReplacementLimit") as XmlElement;
                if (limit == null)
                    return LicenseFactory.CreateNewReplacementLimit();
                return LicenseFactory.CreateNewReplacementLimit(
                    int.Parse(limit.GetAttribute("Minimum"), CultureInfo.InvariantCulture),
                    int.Parse(limit.GetAttribute("Maximum"), CultureInfo.InvariantCulture),
                    int.Parse(limit.GetAttribute("Percentage"), CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// A licence without an SLC element is never a trial, and SLC.IsTrialLicense is not called
        /// for it.
        /// </summary>
        public bool IsTrialLicense => SoftwareLicenseCode != null && SLC.IsTrialLicense(SoftwareLicenseCode);
        public XmlNode WhitelistAsXmlNode => _root.SelectSingleNode("Whitelist");

        /// <summary>Throws when the licence has expired.</summary>
        public void VerifyLicense()
        {
            if (IsLicenseExpired)
                throw new LicenseException("The license has expired", LicenseErrorNumber.Expired);
        }

        public bool FeatureExists(string featureName)
        {
            // Ignores expiry, unlike IsFeatureLicensed.
            return Feature(featureName) != null;
        }

        /// <summary>A feature is licensed when the licence names it and neither it nor the licence has expired.</summary>
        public bool IsFeatureLicensed(string featureName)
        {
            if (Feature(featureName) == null || IsLicenseExpired)
                return false;
            DateTime expiryDate;
            // A feature without Expires stays licensed as long as the licence is; one with Expires
            // is licensed up to and including that moment, matching the licence's own inclusive
            // end.
            return !TryGetFeatureExpiryDate(featureName, out expiryDate) || DateTime.UtcNow <= expiryDate;
        }

        /// <summary>The parameter's value, or null; an unknown feature throws <see cref="ArgumentException"/>.</summary>
        public string GetFeatureParameterValue(string featureName, string featureParameterName)
        {
            string value;
            // Unknown features throw, while a known feature that lacks the parameter gives null.
            if (Feature(featureName) == null)
                throw new ArgumentException("The license has no feature " + featureName, nameof(featureName));
            return TryGetFeatureParameterValue(featureName, featureParameterName, out value) ? value : null;
        }

        public bool TryGetFeatureExpiryDate(string featureName, out DateTime expiryDate)
        {
            string expires = Feature(featureName)?.Attributes?["Expires"]?.Value;
            // A missing or empty Expires attribute returns false with MinValue; a present one is
            // parsed in the "u" format and may throw on bad text.
            expiryDate = string.IsNullOrEmpty(expires) ? DateTime.MinValue : Date(expires);
            return !string.IsNullOrEmpty(expires);
        }

        public int GetHardwareCount(bool isInterconnected)
        {
            return Hardware(isInterconnected).Count();
        }

        public int GetHardwareCamerasCount(string macAddress)
        {
            int count;
            // The MAC address is hashed to match the Key text; unlisted hardware, a missing
            // Cameras element or non-numeric text gives 0.
            string text = HardwareByKey(MacAddressUtilities.CreateMacAddressHashString(macAddress))?.SelectSingleNode("Cameras")?.InnerText;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out count) ? count : 0;
        }

        public string GetDeviceLicenseKey(string macAddress)
        {
            // Returns the dlk text of the matching hardware, or null when the hardware or element
            // is missing.
            return HardwareByKey(MacAddressUtilities.CreateMacAddressHashString(macAddress))?.SelectSingleNode("dlk")?.InnerText;
        }

        public bool IsMacAddressLicensed(string macAddress)
        {
            return IsMacAddressLicensedHash(MacAddressUtilities.CreateMacAddressHashString(macAddress));
        }

        public bool IsMacAddressLicensedHash(string macAddressHash)
        {
            // Takes a hash that is already computed, which IsMacAddressLicensed produces from a
            // plain MAC address.
            return HardwareByKey(macAddressHash) != null;
        }

        /// <summary>A device is licensed when its hardware is, with more licensed cameras than the device's index.</summary>
        public bool IsDeviceLicensed(IDeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));
            string mac = deviceInfo.HardwareInfo?.MacAddress;
            // Device indexes count from zero: with Cameras 4, indexes 0 to 3 are licensed and
            // index 4 is not; an empty MAC is never licensed.
            return !string.IsNullOrEmpty(mac) && IsMacAddressLicensed(mac) && deviceInfo.DeviceIndex < GetHardwareCamerasCount(mac);
        }

        /// <summary>An interconnected device is licensed while its hardware has licensed cameras left.</summary>
        public bool IsIcpDeviceLicensed(IDeviceInfo deviceInfo, int currentlyAllocated)
        {
            if (deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));
            string mac = deviceInfo.HardwareInfo?.MacAddress;
            // With Cameras 2, allocations 0 and 1 pass and 2 fails; unlisted hardware has a count
            // of 0, so it never passes.
            return !string.IsNullOrEmpty(mac) && currentlyAllocated < GetHardwareCamerasCount(mac);
        }

        public int GetICPFeedLicenses(string feedType)
        {
            return GetFeedLicenses(feedType, true);
        }

        public int GetFeedLicenses(string feedType)
        {
            return GetFeedLicenses(feedType, false);
        }

        public int GetFeedLicenses(string feedType, bool isICPFeed)
        {
            int count;
            XmlNode feed = _root.SelectNodes(isICPFeed ? "ICPFeeds/Feed" : "Feeds/Feed").Cast<XmlNode>()
                .FirstOrDefault(f => f.Attributes?["name"]?.Value == feedType);
            // An unknown feed type or non-numeric text gives 0.
            return feed != null && int.TryParse(feed.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out count) ? count : 0;
        }

        public bool TryGetFeatureParameterValue(string featureName, string parameterName, out string parameterValue)
        {
            // An unknown feature gives no node, so the result is false with a null value instead
            // of an exception.
            XmlNode parameter = Feature(featureName)?.SelectNodes("Parameters/Parameter").Cast<XmlNode>()
                .FirstOrDefault(p => p.Attributes?["Name"]?.Value == parameterName);
            parameterValue = parameter?.InnerText;
            return parameter != null;
        }

        public Collection<string> GetFeatureParameterNames(string featureName)
        {
            XmlNode feature = Feature(featureName);
            if (feature == null)
                return new Collection<string>();
            // Nameless parameters appear as null entries here, unlike AllFeatureNames, which drops
            // nameless features.
            return new Collection<string>(feature.SelectNodes("Parameters/Parameter").Cast<XmlNode>().Select(p => p.Attributes?["Name"]?.Value).ToList());
        }

        public int FeatureParameterCount(string featureName)
        {
            // Counts nameless parameters too, and gives 0 for an unknown feature.
            return GetFeatureParameterNames(featureName).Count;
        }

        public Guid SystemBuilderManufacturerId()
        {
            string id = Text("SystemBuilderManufacturer/GUID");
            // A missing value gives Guid.Empty; text that is not a GUID makes the Guid constructor
            // throw FormatException.
            return string.IsNullOrEmpty(id) ? Guid.Empty : new Guid(id);
        }
    }
}
