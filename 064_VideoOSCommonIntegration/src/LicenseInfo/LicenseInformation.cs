/*
 * Holds a server's license status, counts and feature list, and turns it into an XML string and
 * back. ToXml writes one LicenseInformation element whose child elements and attributes FromXml
 * reads back by the same names, so the two must change together. FromXml builds a fresh instance
 * and fills it step by step. Feature and parameter display names come from a caller-supplied
 * dictionary rather than from the XML. Parse failures of the kinds it catches are reported through
 * LicenseState and LicenseErrorMessage instead of being thrown. UpdateRequired and LicenseType are
 * derived on each read from the hardware counts, feed collections and feature names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Represents license information status
    /// </summary>
    [Serializable]
    public class LicenseInformation
    {
        /// <summary>
        /// Gets the license type
        /// </summary>
        public LicenseType LicenseType
        {
            get
            {
                // Each name is checked by scanning the whole Features collection, so a name that
                // appears more than once still counts as a single flag.
                bool hardwareLicensingSupported = Features.Where(f => f.Name == "HardwareLicensing").Count() > 0;
                bool channelLicensingSupported = Features.Where(f => f.Name == "ChannelLicensing").Count() > 0;

                // Exactly one of the two features must be present. With only HardwareLicensing the
                // result is Hardware; with only ChannelLicensing it is Channel.
                if (hardwareLicensingSupported && !channelLicensingSupported)
                {
                    return LicenseType.Hardware;
                }
                else if (channelLicensingSupported && !hardwareLicensingSupported)
                {
                    return LicenseType.Channel;
                }
                else
                {
                    // Reached both when both features are present and when neither is. An empty
                    // Features list, as right after construction, therefore gives Unknown.
                    return LicenseType.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets or sets the license state
        /// </summary>
        public LicenseState LicenseState { get; set; }

        /// <summary>
        /// Gets or sets the error message describing LicenseState.Error
        /// </summary>
        public string LicenseErrorMessage { get; set; }
        

        /// <summary>
        /// Gets or sets the product name
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the Software License Code.
        /// </summary>
        public string Slc { get; set; }

        /// <summary>
        /// Gets or sets the encrypted Software License Code
        /// </summary>
        public string EncryptedSlc { get; set; }

        /// <summary>
        /// Gets or sets the license owner information
        /// </summary>
        public LicenseOwnerInformation Owner { get; set; }

        /// <summary>
        /// Gets or sets the sites license information
        /// </summary>
        public SitesLicenseXml SitesLicenseXml { get; set; }

        /// <summary>
        /// Gets or sets a list of license features the server has
        /// </summary>
        public Collection<FeatureInformation> Features { get; private set; }

        /// <summary>
        /// Gets or sets the license expiration date
        /// </summary>
        public DateTime LicenseExpirationDate { get; set; }

        /// <summary>
        /// Not set by the constructor, so it keeps default(DateTime), which is DateTime.MinValue.
        /// FromXml leaves it there when the XML has no ActivationDate element.
        /// </summary>
        public DateTime LicenseActivationDate { get; set; }

        /// <summary>
        /// Gets or sets how many cameras have currently been activated.
        /// </summary>
        public ITotalLicense TotalActivated { get; private set; }

        /// <summary>
        /// Gets license information for recording servers
        /// </summary>
        public RecorderLicenseInformation RecorderLicenses { get; private set; }

        /// <summary>
        /// Get or sets license information for hardware
        /// </summary>
        public HardwareLicenseInformation HardwareLicenses { get; private set; }

        /// <summary>
        /// Gets license information for the hardware of the Calvavel driver, counted apart from the other hardware
        /// </summary>
        public HardwareLicenseInformation CalvavelHardwareLicenses { get; private set; }

        /// <summary>
        /// Gets license information for feeds
        /// </summary>
        public Collection<FeedLicenseInformation> FeedLicenses { get; private set; }

        /// <summary>
        /// Gets license information for feeds from ICP
        /// </summary>
        public Collection<FeedLicenseInformation> ICPFeedLicenses { get; private set; }

        /// <summary>
        /// Gets license information, whether there are missing licenses and/or multi license hardware
        /// </summary>
        public LicenseReportInformation LicenseReport { get; private set; }
        /// <summary>
        /// Derived on every read and never stored, so it reflects the current hardware counts and
        /// both feed collections. Recorder license counts play no part in it.
        /// </summary>
        public bool UpdateRequired
        {
            get
            {
                // True if any hardware license is missing, or if any feed in either collection has
                // an expired or missing license. For example, Missing = 0 with one feed at Expired
                // = 2 still gives true.
                return HardwareLicenses.Missing > 0 || HasMissingFeedLicenses(FeedLicenses) || HasMissingFeedLicenses(ICPFeedLicenses);
            }
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public LicenseInformation()
        {
            // Every reference member gets an empty string, an empty collection or a new detail
            // object. A fresh instance therefore has no null members, and ToXml can run on it
            // straight away.
            LicenseState = LicenseState.Unknown;
            LicenseErrorMessage = String.Empty;
            ProductName = String.Empty;
            Slc = String.Empty;
            EncryptedSlc = String.Empty;
            Owner = new LicenseOwnerInformation();
            SitesLicenseXml = new SitesLicenseXml();
            LicenseExpirationDate = DateTime.MaxValue;
            LicenseExpirationDate = DateTime.MinValue;
            Features = new Collection<FeatureInformation>();

            // FromXml later assigns HardwareCount, CameraCount and ICPCameraCount on this same
            // object rather than replacing it.
            TotalActivated = LicenseFactory.CreateNewTotalLicense(0, 0, 0);
            RecorderLicenses = new RecorderLicenseInformation();
            // FromXml writes its counts into these existing objects and appends to these
            // collections. It relies on each of them being created here.
            HardwareLicenses = new HardwareLicenseInformation();
            CalvavelHardwareLicenses = new HardwareLicenseInformation();
            FeedLicenses = new Collection<FeedLicenseInformation>();
            ICPFeedLicenses = new Collection<FeedLicenseInformation>();
            LicenseReport = new LicenseReportInformation();
        }

        /// <summary>
        /// Generates xml from this object
        /// </summary>
        /// <returns>The generate xml</returns>
        public string ToXml()
        {
            // The XML text builds up in this StringBuilder, and its content is returned once the
            // writer has been disposed.
            StringBuilder sb = new StringBuilder();
            // The writer is kept in a separate variable so the finally block can dispose it only
            // if XmlTextWriter never took it over.
            StringWriter sw = null;

            try
            {
                sw = new StringWriter(sb, CultureInfo.InvariantCulture);

                // Disposing the XmlTextWriter closes the StringWriter beneath it. The
                // StringBuilder keeps its text after that.
                using (XmlTextWriter writer = new XmlTextWriter(sw))
                {
                    // From this point the XmlTextWriter owns the StringWriter. Clearing the
                    // variable stops the finally block from disposing it a second time.
                    sw = null;

                    // Indenting affects only layout. FromXml reads by element and attribute names,
                    // so whitespace does not change the result.
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("LicenseInformation");
                    // Writes the enum member name, which FromXml turns back into the value with
                    // Enum.Parse.
                    writer.WriteElementString("State", LicenseState.ToString());
                    writer.WriteElementString("ErrorMessage", LicenseErrorMessage ?? string.Empty);
                    // The round-trip "o" format keeps full precision and the DateTimeKind. FromXml
                    // parses it back with the same format string.
                    writer.WriteElementString("ExpirationDate", LicenseExpirationDate.ToString("o", CultureInfo.InvariantCulture));
                    writer.WriteElementString("ActivationDate", LicenseActivationDate.ToString("o", CultureInfo.InvariantCulture));
                    writer.WriteElementString("SLC", Slc ?? string.Empty);
                    writer.WriteElementString("ProductName", ProductName ?? string.Empty);
                    writer.WriteElementString("EncryptedSlc", EncryptedSlc ?? string.Empty);
                    // The owner's XML is written as the text of this element, so its markup is
                    // escaped here. FromXml reads the unescaped text back from the element's Value
                    // and parses it again.
                    writer.WriteElementString("OwnerXml", Owner.ToXml());
                    writer.WriteElementString("SitesInformation", SitesLicenseXml.ToXml());
                    writer.WriteStartElement("Features");

                    // One Feature element is written per feature, in collection order. Name,
                    // expiry, Licensed and Visible are attributes; the display name is not
                    // written.
                    foreach (FeatureInformation feature in Features)
                    {
                        writer.WriteStartElement("Feature");
                        writer.WriteAttributeString("Name", feature.Name ?? string.Empty);
                        writer.WriteAttributeString("ExpirationDate", feature.ExpiryDate.ToString("o", CultureInfo.InvariantCulture));
                        // bool.ToString gives "True" or "False" whatever the culture.
                        writer.WriteAttributeString("Licensed", feature.Licensed.ToString());
                        writer.WriteAttributeString("Visible", feature.Visible.ToString());

                        // A Parameters wrapper is written only for features that have parameters.
                        // FromXml selects Parameters/Parameter and simply finds nothing when the
                        // wrapper is absent.
                        if (feature.Parameters.Any())
                        {
                            writer.WriteStartElement("Parameters");

                            foreach (FeatureParameterInformation parameter in feature.Parameters)
                            {
                                writer.WriteStartElement("Parameter");
                                writer.WriteAttributeString("Name", parameter.Name ?? string.Empty);
                                writer.WriteAttributeString("Value", parameter.Value ?? string.Empty);
                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    writer.WriteStartElement("RecorderLicenses");
                    writer.WriteAttributeString("Available", RecorderLicenses.Available.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Used", RecorderLicenses.Used.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Missing", RecorderLicenses.Missing.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    writer.WriteStartElement("HardwareLicenses");
                    writer.WriteAttributeString("Available", HardwareLicenses.Available.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Used", HardwareLicenses.Used.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Temporary", HardwareLicenses.Temporary.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Expired", HardwareLicenses.Expired.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Replaced", HardwareLicenses.Replaced.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("TotalReplacementLimit", HardwareLicenses.TotalReplacementLimit.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Missing", HardwareLicenses.Missing.ToString(CultureInfo.InvariantCulture));
                    // Uses the same round-trip "o" format as the top-level dates so that FromXml
                    // can read it back as a DateTime.
                    writer.WriteAttributeString("FirstGraceExpirationDate", HardwareLicenses.FirstGraceExpirationDate.ToString("o", CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    writer.WriteStartElement("TotalActivated");
                    writer.WriteAttributeString("HardwareCount", TotalActivated.HardwareCount.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("CameraCount", TotalActivated.CameraCount.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("ICPCameraCount", TotalActivated.ICPCameraCount.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    // The two feed lists use different wrapper and child element names. FromXml
                    // selects each list by its own path into its own collection.
                    writer.WriteStartElement("FeedLicenses");

                    foreach (FeedLicenseInformation licenseInformation in FeedLicenses)
                    {
                        writer.WriteStartElement("FeedLicense");
                        writer.WriteAttributeString("Name", licenseInformation.TypeName);
                        writer.WriteAttributeString("Available", licenseInformation.Available.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Used", licenseInformation.Used.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Temporary", licenseInformation.Temporary.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Expired", licenseInformation.Expired.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Missing", licenseInformation.Missing.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    writer.WriteStartElement("ICPFeedLicenses");

                    foreach (FeedLicenseInformation licenseInformation in ICPFeedLicenses)
                    {
                        writer.WriteStartElement("ICPFeedLicense");
                        writer.WriteAttributeString("Name", licenseInformation.TypeName);
                        writer.WriteAttributeString("Available", licenseInformation.Available.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Used", licenseInformation.Used.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Temporary", licenseInformation.Temporary.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Expired", licenseInformation.Expired.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Missing", licenseInformation.Missing.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    // The report flags are attributes on this element, and each calculation result
                    // becomes a child Hardware element.
                    writer.WriteStartElement("LicenseReport");
                    writer.WriteAttributeString("MissingLicenses", LicenseReport.MissingLicenses.ToString());
                    writer.WriteAttributeString("MultiLicenseHardware", LicenseReport.MultiLicenseHardware.ToString());
                    foreach (ILicenseCalculationResult licenseCalculationResult in LicenseReport.LicenseCalculationResults)
                    {
                        writer.WriteStartElement("Hardware");
                        writer.WriteAttributeString("HardwareName", licenseCalculationResult.HardwareName);
                        writer.WriteAttributeString("ModelName", licenseCalculationResult.ModelName);
                        writer.WriteAttributeString("DriverName", licenseCalculationResult.DriverName);
                        writer.WriteAttributeString("MacAddress", licenseCalculationResult.MacAddress);
                        writer.WriteAttributeString("ChannelLicenses", licenseCalculationResult.ChannelLicenses.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            finally
            {
                // Only non-null if the XmlTextWriter constructor threw before taking over the
                // StringWriter.
                if (sw != null)
                {
                    sw.Dispose();
                }
            }

            // Read after the using block has completed, so WriteEndDocument has already been
            // called.
            return sb.ToString();
        }

        /// <summary>
        /// Generate the object from xml
        /// </summary>
        /// <param name="xml">The xml to generate from</param>
        /// <exception cref="ArgumentNullException">if xml is null</exception>
        /// <returns>An instantiated object of this class</returns>
        public static LicenseInformation FromXml(string xml, Dictionary<string, string> displayNames)
        {
            // Both arguments are checked before any parsing starts. These two exceptions are
            // thrown instead of being turned into a ParseError state.
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            if (displayNames == null)
            {
                throw new ArgumentNullException("displayNames");
            }

            // Parsing starts from the defaults set by the constructor. Any element that is
            // optional or never reached keeps its default value.
            LicenseInformation li = new LicenseInformation();

            try
            {
                using (StringReader sr = new StringReader(xml))
                {
                    // Malformed XML makes this throw an XmlException. The catch below turns that
                    // into a ParseError result.
                    XPathDocument doc = new XPathDocument(sr);
                    XPathNavigator nav = doc.CreateNavigator();
                    XPathNavigator stateNavigator = nav.SelectSingleNode("LicenseInformation/State");
                    
                    // A state name that the enum does not define makes Enum.Parse throw an
                    // ArgumentException. That too ends up as ParseError.
                    li.LicenseState = (LicenseState) Enum.Parse(typeof(LicenseState), stateNavigator.Value);
                    li.LicenseErrorMessage = nav.SelectSingleNode("LicenseInformation/ErrorMessage").Value;

                    XPathNavigator expirationDateNavigator = nav.SelectSingleNode("LicenseInformation/ExpirationDate");
                    // ExpirationDate is read without a null check. ActivationDate, in contrast, is
                    // treated as optional.
                    li.LicenseExpirationDate = DateTime.ParseExact(expirationDateNavigator.Value, "o", CultureInfo.InvariantCulture);

                    XPathNavigator activationDateNavigator = nav.SelectSingleNode("LicenseInformation/ActivationDate");

                    // If the element is missing, LicenseActivationDate keeps its default value.
                    if (activationDateNavigator != null)
                    {
                        li.LicenseActivationDate = DateTime.ParseExact(activationDateNavigator.Value, "o", CultureInfo.InvariantCulture);
                    }
                    li.Slc = nav.SelectSingleNode("LicenseInformation/SLC").Value;
                    li.ProductName = nav.SelectSingleNode("LicenseInformation/ProductName").Value;
                    li.EncryptedSlc = nav.SelectSingleNode("LicenseInformation/EncryptedSlc").Value;
                    // When OwnerXml is absent, the owner created by the constructor is kept.
                    var ownerXmlValue = nav.SelectSingleNode("LicenseInformation/OwnerXml");
                    if (ownerXmlValue != null)
                    {
                        string s = ownerXmlValue.Value;
                        li.Owner = LicenseOwnerInformation.FromXml(s);
                    }
                    // The same variable is reused for the sites element. If it is absent, a new
                    // empty SitesLicenseXml replaces the constructor's one.
                    ownerXmlValue = nav.SelectSingleNode("LicenseInformation/SitesInformation");
                    if (ownerXmlValue != null)
                    {
                        string s = ownerXmlValue.Value;
                        li.SitesLicenseXml = SitesLicenseXml.FromXml(s);
                    }
                    else
                        li.SitesLicenseXml = new SitesLicenseXml();

                    // Features
                    foreach (XPathNavigator feature in nav.Select("LicenseInformation/Features/Feature"))
                    {
                        // Only the name, expiry, Licensed and Visible flags come from the XML. The
                        // display name is worked out below from the dictionary.
                        string name = feature.GetAttributeValueAsString("Name");
                        DateTime expirationDate = feature.GetAttributeValueAsDateTime("ExpirationDate");
                        bool licensed = feature.GetAttributeValueAsBoolean("Licensed");
                        bool visible = feature.GetAttributeValueAsBoolean("Visible");
                        // Falls back to the raw feature name when the dictionary has no entry
                        // under its application-name key.
                        string displayName = name;

                        // The key comes from LicenseDisplayNameKeys.ApplicationNameKey of the
                        // feature name, so callers must fill the dictionary with keys built the
                        // same way.
                        if (displayNames.ContainsKey(LicenseDisplayNameKeys.ApplicationNameKey(name)))
                        {
                            displayName = displayNames[LicenseDisplayNameKeys.ApplicationNameKey(name)];
                        }

                        // Create feature
                        FeatureInformation featureInformation = new FeatureInformation(name, displayName, licensed, expirationDate, visible);
                        // The feature is added before its parameters are read. Its Parameters
                        // collection is then filled in place.
                        li.Features.Add(featureInformation);

                        // Get parameters
                        foreach (XPathNavigator parameter in feature.Select("Parameters/Parameter"))
                        {
                            string parameterName = parameter.GetAttributeValueAsString("Name");
                            string parameterValue = parameter.GetAttributeValueAsString("Value");
                            string parameterDisplayName = parameterName;

                            // Only a parameter named exactly "SLC" (ordinal, case-sensitive) gets
                            // a display name from the dictionary. It is keyed by the owning
                            // feature's name through SLCKey, and every other parameter shows its
                            // own name.
                            if (string.Equals(parameterName, "SLC", StringComparison.Ordinal) && displayNames.ContainsKey(LicenseDisplayNameKeys.SLCKey(name)))
                            {
                                parameterDisplayName = displayNames[LicenseDisplayNameKeys.SLCKey(name)];
                            }

                            // Create feature parameter
                            FeatureParameterInformation parameterInformation = new FeatureParameterInformation(parameterName, parameterDisplayName, parameterValue);
                            featureInformation.Parameters.Add(parameterInformation);
                        }
                    }

                    // RecorderLicenses
                    XPathNavigator recorderLicensesNavigator = nav.SelectSingleNode("LicenseInformation/RecorderLicenses");
                    // These three counts are written into the RecorderLicenses object the
                    // constructor created.
                    li.RecorderLicenses.Available = recorderLicensesNavigator.GetAttributeValueAsInt32("Available");
                    li.RecorderLicenses.Used = recorderLicensesNavigator.GetAttributeValueAsInt32("Used");
                    li.RecorderLicenses.Missing = recorderLicensesNavigator.GetAttributeValueAsInt32("Missing");

                    // HardwareLicenses
                    XPathNavigator hardwareLicensesNavigator = nav.SelectSingleNode("LicenseInformation/HardwareLicenses");
                    // All eight hardware values are read without defaults. The writer always emits
                    // all of them together.
                    li.HardwareLicenses.Available = hardwareLicensesNavigator.GetAttributeValueAsInt32("Available");
                    li.HardwareLicenses.Used = hardwareLicensesNavigator.GetAttributeValueAsInt32("Used");
                    li.HardwareLicenses.Temporary = hardwareLicensesNavigator.GetAttributeValueAsInt32("Temporary");
                    li.HardwareLicenses.Expired = hardwareLicensesNavigator.GetAttributeValueAsInt32("Expired");
                    li.HardwareLicenses.Replaced = hardwareLicensesNavigator.GetAttributeValueAsInt32("Replaced");
                    li.HardwareLicenses.TotalReplacementLimit = hardwareLicensesNavigator.GetAttributeValueAsInt32("TotalReplacementLimit");
                    li.HardwareLicenses.Missing = hardwareLicensesNavigator.GetAttributeValueAsInt32("Missing");
                    li.HardwareLicenses.FirstGraceExpirationDate = hardwareLicensesNavigator.GetAttributeValueAsDateTime("FirstGraceExpirationDate");

                    // TotalActivated
                    XPathNavigator totalActivatedNavigator = nav.SelectSingleNode("LicenseInformation/TotalActivated");
                    // Overwrites the counts on the TotalActivated object created by the
                    // constructor.
                    li.TotalActivated.HardwareCount = totalActivatedNavigator.GetAttributeValueAsInt32("HardwareCount");
                    li.TotalActivated.CameraCount = totalActivatedNavigator.GetAttributeValueAsInt32("CameraCount");
                    li.TotalActivated.ICPCameraCount = totalActivatedNavigator.GetAttributeValueAsInt32("ICPCameraCount");

                    // FeedLicenses
                    FromXml_ReadFeedLicenses(nav.Select("LicenseInformation/FeedLicenses/FeedLicense"), li.FeedLicenses);
                    // ICP feeds are read with the same helper, just from their own path and into
                    // their own collection.
                    FromXml_ReadFeedLicenses(nav.Select("LicenseInformation/ICPFeedLicenses/ICPFeedLicense"), li.ICPFeedLicenses);

                    // Status
                    XPathNavigator statusNavigator = nav.SelectSingleNode("LicenseInformation/LicenseReport");

                    // The report element is optional. Without it the report keeps its constructor
                    // defaults and its results list stays empty.
                    if (statusNavigator != null)
                    {
                        li.LicenseReport.MissingLicenses = statusNavigator.GetAttributeValueAsBoolean("MissingLicenses");
                        li.LicenseReport.MultiLicenseHardware = statusNavigator.GetAttributeValueAsBoolean("MultiLicenseHardware");
                        // Each Hardware child adds one calculation result, in document order.
                        foreach (XPathNavigator hardwareNavigator in nav.Select("LicenseInformation/LicenseReport/Hardware"))
                        {
                            string MacAddress = hardwareNavigator.GetAttributeValueAsString("MacAddress");
                            string DriverName = hardwareNavigator.GetAttributeValueAsString("ModelName");
                            string ModelName = hardwareNavigator.GetAttributeValueAsString("DriverName");
                            string HardwareName = hardwareNavigator.GetAttributeValueAsString("HardwareName");
                            int ChannelLicenses = hardwareNavigator.GetAttributeValueAsInt32("ChannelLicenses");
                            ILicenseCalculationResult calculationResult = LicenseFactory.CreateLicenseCalculationResult(MacAddress, DriverName, ModelName, HardwareName, ChannelLicenses);
                            li.LicenseReport.LicenseCalculationResults.Add(calculationResult);
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // Whatever was read before the failure stays in the object. Only the state and
                // message mark the parse as failed.
                li.LicenseState = LicenseState.ParseError;
                li.LicenseErrorMessage = e.Message;
            }
            catch (XPathException e)
            {
                li.LicenseState = LicenseState.ParseError;
                li.LicenseErrorMessage = e.Message;
            }
            catch (ArgumentException e)
            {
                // Catches the ArgumentException that Enum.Parse throws for unknown names, among
                // others, and reports it the same way.
                li.LicenseState = LicenseState.ParseError;
                li.LicenseErrorMessage = e.Message;
            }

            // Returned in both cases, whether parsing finished or a caught exception set
            // ParseError. Callers must check LicenseState rather than rely on an exception.
            return li;
        }

        /// <summary>
        /// Reads feed licenses from xml nodes into a collection
        /// </summary>
        /// <param name="feedLicenseNodes">The xml feed license nodes</param>
        /// <param name="feedLicensesCollection">The collection to read into</param>
        private static void FromXml_ReadFeedLicenses(XPathNodeIterator feedLicenseNodes, Collection<FeedLicenseInformation> feedLicensesCollection)
        {
            // Appends to the given collection and does not clear it first. FromXml always passes
            // the fresh, empty collections of a new instance.
            foreach (XPathNavigator element in feedLicenseNodes)
            {
                string typeName = element.GetAttributeValueAsString("Name");
                // The type name comes from the Name attribute and is passed to the constructor.
                // The counts are then set through an object initializer.
                FeedLicenseInformation information = new FeedLicenseInformation(typeName)
                {
                    Available = element.GetAttributeValueAsInt32("Available"),
                    Used = element.GetAttributeValueAsInt32("Used"),
                    Temporary = element.GetAttributeValueAsInt32("Temporary"),
                    Expired = element.GetAttributeValueAsInt32("Expired"),
                    Missing = element.GetAttributeValueAsInt32("Missing")
                };

                // Items keep document order. ToXml writes them back in the same order.
                feedLicensesCollection.Add(information);
            }
        }

        /// <summary>
        /// Used by UpdateRequired for both feed collections. An empty collection gives false.
        /// </summary>
        private static bool HasMissingFeedLicenses(IEnumerable<FeedLicenseInformation> feedLicenses)
        {
            foreach (FeedLicenseInformation feedLicense in feedLicenses)
            {
                // An expired license counts the same as a missing one, so a single feed with
                // Expired = 1 and Missing = 0 is enough to return true.
                if (feedLicense.Expired > 0 || feedLicense.Missing > 0)
                {
                    return true;
                }
            }
            // Reached only when no feed had a positive Expired or Missing count.
            return false;
        }
            
    }
}
