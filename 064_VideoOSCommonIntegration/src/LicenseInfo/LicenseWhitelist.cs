/*
 * Reads a licence's whitelist XML into two ordered lists of match entries, one from Model elements
 * and one from Driver elements, and answers whether a piece of hardware matches any of them. The
 * constructor fills both lists once. FindMatch then tries the hardware's upper-cased detected
 * model against the model entries before it tries its upper-cased driver name against the driver
 * entries, and returns the first entry that matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// The hardware whitelist of a licence (its Whitelist element): hardware whose driver or model
    /// matches an entry is licensed per hardware, up to the entry's channel count.
    /// &lt;Whitelist Version="..." MaximumChannelCount="n"&gt;&lt;Model SearchType="Exact|Partial" MaximumChannelCount="n"&gt;TERM&lt;/Model&gt;&lt;Driver ...&gt;TERM&lt;/Driver&gt;&lt;/Whitelist&gt;
    /// </summary>
    internal sealed class LicenseWhitelist : ILicenseWhitelist
    {
        /// <summary>
        /// Both lists keep document order, and FindMatch returns the first entry that matches, so
        /// an earlier entry wins over a later one.
        /// </summary>
        private readonly List<WhitelistMatchHelper> _models = new List<WhitelistMatchHelper>();
        private readonly List<WhitelistMatchHelper> _drivers = new List<WhitelistMatchHelper>();

        public LicenseWhitelist(XmlNode whitelistNode)
        {
            Version = string.Empty;
            if (whitelistNode == null)
                return;
            // The null-conditional chain gives an empty Version when the attribute, or the whole
            // attribute collection, is absent.
            Version = whitelistNode.Attributes?["Version"]?.Value ?? string.Empty;
            MaximumChannelCount = ReadCount(whitelistNode, 0);
            foreach (XmlNode entry in whitelistNode.ChildNodes)
            {
                // Comments, text nodes and entries with an empty term are skipped, so every kept
                // entry has a search term.
                if (entry.NodeType != XmlNodeType.Element || string.IsNullOrEmpty(entry.InnerText))
                    continue;
                // An entry without its own count takes the whitelist's count, but never less than
                // 1. A whitelist count of 0 or none gives entries a count of 1, and a whitelist
                // count of 8 gives them 8.
                var helper = new WhitelistMatchHelper(entry.InnerText, entry.Attributes?["SearchType"]?.Value, ReadCount(entry, Math.Max(1, MaximumChannelCount)));
                // Names are compared exactly, so an element with any other name or casing is read
                // but not kept.
                if (entry.Name == "Model")
                    _models.Add(helper);
                else if (entry.Name == "Driver")
                    _drivers.Add(helper);
            }
        }

        public string Version { get; }

        public int MaximumChannelCount { get; }

        public bool IsHardwareWhitelisted(IHardwareInfo hardwareInfo)
        {
            return FindMatch(hardwareInfo) != null;
        }

        /// <summary>The entry that the hardware's model or driver matches, or null.</summary>
        internal WhitelistMatchHelper FindMatch(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));
            // Models are tried before drivers, so hardware that matches both returns its model
            // entry. A null model or driver name skips only that list.
            foreach (WhitelistMatchHelper model in _models)
            {
                if (hardwareInfo.DetectedModelUpper != null && model.IsMatch(hardwareInfo.DetectedModelUpper))
                    return model;
            }
            foreach (WhitelistMatchHelper driver in _drivers)
            {
                if (hardwareInfo.DriverNameUpper != null && driver.IsMatch(hardwareInfo.DriverNameUpper))
                    return driver;
            }
            return null;
        }

        private static int ReadCount(XmlNode node, int defaultCount)
        {
            int count;
            string text = node.Attributes?["MaximumChannelCount"]?.Value;
            // A missing or non-numeric attribute falls back to the default. Parsing uses the
            // invariant culture, so it gives the same result on every machine, and negative values
            // are kept as written.
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out count) ? count : defaultCount;
        }
    }
}
