using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Common.Utils
{
    /// <summary>
    /// Utility class for version comparisons.
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// Returns the event server version if available.
        /// </summary>
        /// <param name="serverId">Management Server</param>
        /// <returns>The event server version or <c>null</c> if unavailable.</returns>
        public static Version GetEventServerVersion2(ServerId serverId)
        {
            // Only CommunicationDRARIVELException is caught and logged. Any other exception from the
            // lookup reaches the caller.
            try
            {
                List<ServiceURIInfo> infos = Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
                // Only the first registered event server is read. If nothing is registered, the
                // method returns null.
                if (infos.Count > 0 && infos[0].UriArray.Count > 0)
                {
                    return GetEventServerVersion2(infos[0]);
                }
            }
            catch (CommunicationDRARIVELException ex)
            {
                // The log entry is flagged as an error and only the exception message is kept. The
                // caller sees null.
                EnvironmentManager.Instance.Log(true, "LPR.VersionHelper", String.Format(CultureInfo.InvariantCulture, "Failed to get registered event server service {0}. Exception: {1}", serverId, ex.Message));
            }

            return null;
        }

        /// <summary>
        /// Reads the event server version from the registered service data.
        /// </summary>
        /// <param name="eventServerUriInfo">Registered event server URI info</param>
        /// <returns>Event server version or <c>null</c> if unavailable.</returns>
        public static Version GetEventServerVersion2(ServiceURIInfo eventServerUriInfo)
        {
            // If ServiceData is null or empty, no XML is parsed and the method returns null.
            if (!String.IsNullOrEmpty(eventServerUriInfo.ServiceData))
            {
                // With XmlResolver set to null, neither the document nor the reader resolves
                // external entities or DTDs in the service data.
                XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
                StringReader sr = new StringReader(eventServerUriInfo.ServiceData);
                var xrs = new XmlReaderSettings();
                xrs.XmlResolver = null;
                using (XmlReader xr = XmlReader.Create(sr, xrs))
                {
                    xmlDoc.Load(xr);
                }

                // The XPath is relative to the document node, so the root element has to be
                // EventServer.
                XmlNode versionNode = xmlDoc.SelectSingleNode("EventServer/Version");
                if (versionNode != null && versionNode.HasChildNodes && !String.IsNullOrEmpty(versionNode.InnerText))
                {
                    // The accepted form is "major.minor" with an optional single lowercase letter,
                    // for example "11.2b". Anything else, such as "11.2.3", returns null.
                    Match match = Regex.Match(versionNode.InnerText, @"^(?<major>\d+)\.(?<minor>\d+)(?<revision>[a-z]?)$");
                    if (match.Success)
                    {
                        int minor = 0;
                        int revision = 0;

                        try
                        {
                            minor = int.Parse(match.Groups["minor"].Value, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }
                        try
                        {
                            // Convert 'a'-'z' to 1-26, as the event server writes it.
                            revision = Math.Max(match.Groups["revision"].Value[0] - 'a' + 1, 0);
                        }
                        catch (Exception) { }
                        // The build part is always 0 and the letter goes into Revision. A major
                        // number too large for int throws OverflowException here, and that is not
                        // caught.
                        return new Version(int.Parse(match.Groups["major"].Value, CultureInfo.InvariantCulture), minor, 0, revision);
                    }
                }
            }
            return null;
        }
    }
}
