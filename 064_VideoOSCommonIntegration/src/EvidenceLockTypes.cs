using VideoOS.Common.Integration.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Containing preset default retention times to showing in Retention Time combobox
    /// </summary>
    public class RetentionTime
    {
        private int _unit;
        private OptionType _option;

        /// <summary>
        /// The time period number of days, weeks, months, or years
        /// (Example: 25 days, or 36 weeks)
        /// </summary>
        public int Unit
        {
            get => _unit;
            set => _unit = value;
        }

        /// <summary>
        /// Option type of time UserDefined, Indefinite, Days, Weeks, Month or Year
        /// </summary>
        public OptionType Option
        {
            get => _option;
            set => _option = value;
        }
    }

    /// <summary>
    /// Containing retention options
    /// </summary>
    public class RetentionTimeOption
    {
        private bool _default;
        private Guid _id = Guid.Empty;
        private string _name;
        private List<RetentionTime> _retentionTimeOptions;

        /// <summary>
        /// Retention time default or not
        /// </summary>
        public bool Default
        {
            get => _default;
            set => _default = value;
        }

        /// <summary>
        /// Retention option Id
        /// </summary>
        public Guid Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Retention option Name
        /// </summary>
        public string Name
        {
            get
            {
                // This one fixed id always shows the localized default name, whatever name is
                // stored.
                if (Id.Equals(new Guid("b665dde9-1000-41fe-af15-ef5946314da7")))
                    return EvidenceLock.EvidenceLock_Default;
                return _name;
            }
            set => _name = value;
        }

        /// <summary>
        /// Array of predefined time periods (Days, Weeks, Month, Years)
        /// (Example: 30 days, 1 month)
        /// </summary>
        public List<RetentionTime> RetentionTimes
        {
            get => _retentionTimeOptions;
            set => _retentionTimeOptions = value;
        }
    }

    /// <summary>
    /// Deserialize xml response from invoke method 
    /// </summary>
    /// <remarks>use <b>xsd.exe /type:class Instance.xml /namespace:VideoOS.Common.Integration</b> to generate new code</remarks>
    [XmlRoot(Namespace = "urn:calbevia-systems", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [Serializable]
    public class RetentionOptionsXmlFormatter
    {
        private List<RetentionTimeOption> _retentionOptions;

        /// <summary>
        /// List of Retention options
        /// </summary>
        public List<RetentionTimeOption> RetentionOptions
        {
            get { return _retentionOptions; }
            set { _retentionOptions = value; }
        }
    }

    /// <summary>
    /// Management of serialize / deserialize EvidenceLock configuration
    /// </summary>
    public static class RetentionOptionsXmlManager
    {
        /// <summary>
        /// Serializes the configuration data to XML.
        /// </summary>
        /// <param name="formatter">Configuration object to be serialized</param>
        /// <returns>XML</returns>
        public static string Serialize(RetentionOptionsXmlFormatter formatter)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RetentionOptionsXmlFormatter));
                // The output string uses the current culture for its writer.
                using (StringWriter sw = new StringWriter(CultureInfo.CurrentCulture))
                {
                    serializer.Serialize(sw, formatter);
                    return sw.ToString();
                }
            }
            catch (InvalidOperationException)
            {
                throw;
            }
        }

        /// <summary>
        /// Deserializes the configuration XML into configuration object
        /// </summary>
        /// <param name="xmlText">XML</param>
        /// <returns>Configuration object</returns>
        public static RetentionOptionsXmlFormatter Deserialize(string xmlText)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RetentionOptionsXmlFormatter));
            using (var sr = new StringReader(xmlText))
            {
                try
                {
                    return (RetentionOptionsXmlFormatter)serializer.Deserialize(sr);
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Get display name out of Retention time and option
        /// </summary>
        /// <param name="optionType">Retention option type</param>
        /// <param name="unit">Retention time unit</param>
        /// <returns>Retention time as string map with unit type</returns>
        public static string GetOptionTimeDisplayName(OptionType optionType, int unit)
        {
            // Only exactly 1 takes the singular word, so 0 and negative values take the plural,
            // for example "0 Days".
            bool isSingleItem = unit == 1;
            switch (optionType)
            {
                case OptionType.Days:
                    return string.Format(CultureInfo.CurrentCulture, "{0} {1}", unit, isSingleItem ? EvidenceLock.EvidenceLock_TimeDay : EvidenceLock.EvidenceLock_TimeDays);

                case OptionType.Weeks:
                    return string.Format(CultureInfo.CurrentCulture, "{0} {1}", unit, isSingleItem ? EvidenceLock.EvidenceLock_TimeWeek : EvidenceLock.EvidenceLock_TimeWeeks);

                case OptionType.Month:
                    return string.Format(CultureInfo.CurrentCulture, "{0} {1}", unit, isSingleItem ? EvidenceLock.EvidenceLock_TimeMonth : EvidenceLock.EvidenceLock_TimeMonths);

                case OptionType.Years:
                    return string.Format(CultureInfo.CurrentCulture, "{0} {1}", unit, isSingleItem ? EvidenceLock.EvidenceLock_TimeYear : EvidenceLock.EvidenceLock_TimeYears);

                case OptionType.Indefinite:
                    return EvidenceLock.EvidenceLock_TimeIndefinite;

                case OptionType.UserDefined:
                    return EvidenceLock.EvidenceLock_TimeUserDefined;

                // Unknown option values give an empty string and do not throw.
                default:
                    return string.Empty;
            }
        }
    }
}
