/*
 * Holds the filter configuration and converts it to and from a flat string dictionary, the form
 * kept in a VideoOS.Platform Item's Properties. ToDictionary writes numbers as text, and writes
 * the arrays and the stream map as JSON. FromProperties reads the same keys back and keeps the
 * default for any key that is absent. The display name travels outside the dictionary, as the
 * Item's name, through FromItem and ToItem. Renaming a key means changing both directions
 * together, or saved items fall back to defaults without any error.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VideoOS.Platform;

namespace UFilterCommon
{
    public class UFilterConfig
    {
        /// <summary>
        /// Reads the properties first, then overwrites the default Name with the item's name,
        /// because Name has no key in the dictionary.
        /// </summary>
        public static UFilterConfig FromItem(Item item)
        {
            var config = FromProperties(item.Properties);
            config.Name = item.Name;
            return config;
        }

        /// <summary>
        /// Each key is optional, and a missing key keeps the property initializer's default. A
        /// value that is present must parse: Convert.ToUInt32 throws FormatException on "abc" and
        /// OverflowException on "-1", and malformed JSON throws from Json.NET.
        /// </summary>
        public static UFilterConfig FromProperties(Dictionary<string, string> properties)
        {
            var config = new UFilterConfig();
            if (properties.ContainsKey("Version"))
                config.Version = Convert.ToUInt32(properties["Version"]);
            if (properties.ContainsKey("HostName"))
                config.HostName = properties["HostName"];
            if (properties.ContainsKey("Sensitivities"))
                config.Sensitivities = JsonConvert.DeserializeObject<Sensitivity[]>(properties["Sensitivities"]);
            if (properties.ContainsKey("ExcludeStoppedObjects"))
                config.ExcludeStoppedObjects = JsonConvert.DeserializeObject<bool[]>(properties["ExcludeStoppedObjects"]);
            // Parsed as a 16-bit number and then cast, so "1" gives UNTIL_STOPPED. A number with
            // no matching member is still accepted, as an unnamed enum value.
            if (properties.ContainsKey("ForwardType"))
                config.ForwardType = (ForwardType) Convert.ToUInt16(properties["ForwardType"]);
            if (properties.ContainsKey("CooldownInSec"))
                config.CooldownInSec = Convert.ToUInt32(properties["CooldownInSec"]);
            if (properties.ContainsKey("OverloadCooldownInSec"))
                config.OverloadCooldownInSec = Convert.ToUInt32(properties["OverloadCooldownInSec"]);
            if (properties.ContainsKey("FrameRate"))
                config.FrameRate = Convert.ToInt32(properties["FrameRate"]);
            if (properties.ContainsKey("TimeoutInSec"))
                config.TimeoutInSec = Convert.ToUInt32(properties["TimeoutInSec"]);
            // The stored key is OnceModeDuration, without the InSec suffix, and ToDictionary
            // writes the same key.
            if (properties.ContainsKey("OnceModeDuration"))
                config.OnceModeDurationInSec = Convert.ToUInt32(properties["OnceModeDuration"]);
            // Keys are stream GUIDs written as JSON property names. Each value must carry
            // config_data and size, or deserialization throws.
            if (properties.ContainsKey("StreamConfigurations"))
                config.StreamConfigurations =
                    JsonConvert.DeserializeObject<Dictionary<Guid, StreamConfiguration>>(
                        properties["StreamConfigurations"]);
            if (properties.ContainsKey("MinSize"))
                config.MinSize = Convert.ToUInt32(properties["MinSize"]);
            if (properties.ContainsKey("MaxSize"))
                config.MaxSize = Convert.ToUInt32(properties["MaxSize"]);
            return config;
        }
        /// <summary>
        /// Default bounds for MinSize and MaxSize; nothing here clamps values read from properties
        /// to these bounds.
        /// </summary>
        public static readonly uint MinMinSize = 32;
        public static readonly uint MaxMaxSize = 1000;

        public uint Version { get; set; } = 2;
        public string Name { get; set; } = "U-Filter Configuration";
        public string HostName { get; set; } = "";
        /// <summary>
        /// Nine entries, the same count as ClassType has values. A stored array replaces this one
        /// whole, whatever its length.
        /// </summary>
        public Sensitivity[] Sensitivities { get; set; } =
        {
            Sensitivity.MEDIUM,
            Sensitivity.OFF,
            Sensitivity.OFF,
            Sensitivity.MEDIUM,
            Sensitivity.MEDIUM,
            Sensitivity.OFF,
            Sensitivity.OFF,
            Sensitivity.OFF,
            Sensitivity.OFF
        };

        public ForwardType ForwardType { get; set; } = ForwardType.ONCE;
        /// <summary>
        /// Same nine-entry layout as Sensitivities, with every entry false by default.
        /// </summary>
        public bool[] ExcludeStoppedObjects { get; set; } = new bool[]{false, false, false, false, false, false, false, false, false};
        public uint CooldownInSec { get; set; } = 60;
        public uint OverloadCooldownInSec { get; set; } = 60;
        public int FrameRate { get; set; } = 1;
        public uint TimeoutInSec { get; set; } = 10;
        public uint OnceModeDurationInSec { get; set; } = 1;
        public Dictionary<Guid, StreamConfiguration> StreamConfigurations { get; set; } = new Dictionary<Guid, StreamConfiguration>();
        public uint MinSize { get; set; } = MinMinSize;
        public uint MaxSize { get; set; } = MaxMaxSize;

        /// <summary>
        /// Assigns through the indexer, so a key already on the new item is overwritten rather than
        /// added twice.
        /// </summary>
        public Item ToItem(FQID suggestedFqid)
        {
            var item = new Item(suggestedFqid, Name);
            foreach (var entry in ToDictionary())
            {
                item.Properties[entry.Key] = entry.Value;
            }

            return item;
        }

        /// <summary>
        /// Inverse of FromProperties. ForwardType is written as its integer, so UNTIL_STOPPED
        /// becomes "1"; the arrays and the stream map are written as JSON; and Name is left out.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string>
            {
                {"Version", Version.ToString()},
                {"HostName", HostName},
                {"Sensitivities", JsonConvert.SerializeObject(Sensitivities)},
                {"ExcludeStoppedObjects", JsonConvert.SerializeObject(ExcludeStoppedObjects)},
                {"ForwardType", ((int)ForwardType).ToString()},
                {"CooldownInSec", CooldownInSec.ToString()},
                {"OverloadCooldownInSec", OverloadCooldownInSec.ToString()},
                {"FrameRate", FrameRate.ToString()},
                {"TimeoutInSec", TimeoutInSec.ToString()},
                {"OnceModeDuration", OnceModeDurationInSec.ToString()},
                {"StreamConfigurations", JsonConvert.SerializeObject(StreamConfigurations)},
                {"MinSize", MinSize.ToString()},
                {"MaxSize", MaxSize.ToString()}
            };
        }
    }
}
