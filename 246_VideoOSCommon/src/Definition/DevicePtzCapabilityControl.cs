/*
 * Builds a PTZ capability record from an identifier, two names and an XML fragment, taking each of
 * the six support flags from a child element of the root with the matching name. Each flag is read
 * in its own try block, so a missing element or unreadable text leaves just that flag false while
 * the others still load. XML that fails to load leaves all six flags false, but the identifier and
 * names are still kept because they are assigned before parsing.
 */
using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.Common.Definition {

    public class DevicePtzCapabilityControl {
        public bool Absolute;

        public bool Relative;

        public bool Automatic;

        public bool Start;

        public bool Stop;

        public bool Speed;

        public Guid CapabilityId = Guid.Empty;

        public string CapabilityName = string.Empty;

        public string DisplayName = string.Empty;

        public DevicePtzCapabilityControl(Guid capabilityId, string capabilityName, string displayName, string xml) {
            CapabilityId = capabilityId;
            CapabilityName = capabilityName;
            DisplayName = displayName;

            // parse xml
            try {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                // absolute support
                try {
                    // The indexer returns the first direct child of the root with exactly this
                    // name, and the match is case-sensitive, so an element named "AbsoluteSupport"
                    // is not found and the flag stays false.
                    XmlNode absoluteSupport = doc.DocumentElement["absolutesupport"];
                    if (absoluteSupport != null) {
                        // Convert.ToBoolean accepts "true" or "false" in any case, with
                        // surrounding whitespace ignored, so "<ptz><absolutesupport> True
                        // </absolutesupport></ptz>" sets Absolute to true; text such as "1" or
                        // "yes" throws FormatException, which the empty catch swallows, leaving
                        // the flag false.
                        Absolute = Convert.ToBoolean (absoluteSupport.InnerText, CultureInfo.InvariantCulture);
                    }
                } catch {}
                // relative support
                try {
                    XmlNode relativeSupport = doc.DocumentElement ["relativesupport"];
                    if (relativeSupport != null) {
                        Relative = Convert.ToBoolean (relativeSupport.InnerText, CultureInfo.InvariantCulture);
                    }
                } catch {}
                // stop support
                try {
                    XmlNode stopSupport = doc.DocumentElement ["stopsupport"];
                    if (stopSupport != null) {
                        Stop = Convert.ToBoolean(stopSupport.InnerText, CultureInfo.InvariantCulture);
                    }
                } catch {}
                // start support
                try {
                    XmlNode startSupport = doc.DocumentElement ["startsupport"];
                    if (startSupport != null) {
                        Start = Convert.ToBoolean(startSupport.InnerText, CultureInfo.InvariantCulture);
                    }
                } catch {}
                // automatic support
                try {
                    XmlNode automaticSupport = doc.DocumentElement ["automaticsupport"];
                    if (automaticSupport != null) {
                        Automatic = Convert.ToBoolean(automaticSupport.InnerText, CultureInfo.InvariantCulture);
                    }
                } catch {}
                // speed support
                try {
                    XmlNode speedSupport = doc.DocumentElement ["speedsupport"];
                    if (speedSupport != null) {
                        Speed = Convert.ToBoolean(speedSupport.InnerText, CultureInfo.InvariantCulture);
                    }
                } catch {}
            } catch {}
        }
    }
}
