/*
 * Decides what Smart Client version information to send to a connecting client. It reads the
 * configured ClientVersion system setting through a management server component, applies the
 * active Smart Client profile's upgrade text and window setting, and enforces a FIPS minimum of
 * 20.3. CheckSmartClientVersion compares the caller's own version against the configured
 * force-upgrade rules, while GetSmartClientVersion answers without a caller version. Both public
 * methods collect their inputs from the request context and delegate to overloads that take the
 * profile and FIPS flag as arguments, so the decision logic runs apart from live server state.
 * Profile settings are looked up by key in the profile's settings XML.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Common.Integration;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This class handles all the client version logic
    /// </summary>
    internal class ClientVersionHandling
    {
        /// <summary>
        /// Passed on to ClientVersionConfig when the stored ClientVersion XML is parsed; it is
        /// never null after construction.
        /// </summary>
        readonly IOemResources _oemResources = null;

        /// <summary>
        /// Throws ArgumentNullException on a null argument, so _oemResources is always set.
        /// </summary>
        public ClientVersionHandling(IOemResources oemResources)
        {
            _oemResources = oemResources ?? throw new ArgumentNullException(nameof(oemResources));
        }

        /// <summary>
        /// Falls back to the shared OemResources.Instance.
        /// </summary>
        public ClientVersionHandling()
            : this(OemResources.Instance)
        { 
        }

        /// <summary>
        /// This function returns the SmartClientVersion that the caller should use to determine if its version is acceptable
        /// for the Recording Server.  It also provides initial information about where to download the new version, or further
        /// upgrade information.
        /// </summary>
        /// <param name="major"></param>
        /// <param name="minor"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        public SmartClientVersion CheckSmartClientVersion(IGeminiRequestContext requestContext, int major, int minor, string revision)
        {
            // Reads all server state first (configured versions, active profile, process-wide FIPS
            // flag) and hands it to the static overload, which makes the whole decision.
            var clientVersion = GetClientVersion(requestContext);
            var activeClientProfile = ClientProfile.QueryActiveSmartClientProfile(requestContext);
            var fipsEnabled = CryptoConfig.AllowOnlyFipsAlgorithms;
            return CheckSmartClientVersion(major, minor, revision, fipsEnabled, clientVersion, activeClientProfile);
        }

        /// <summary>
        /// The actual logic of "CheckSmartClientVersion" is located here so it can be unit tested
        /// </summary>
        /// <param name="major"></param>
        /// <param name="minor"></param>
        /// <param name="revision"></param>
        /// <param name="fipsEnabled"></param>
        /// <param name="clientVersion">see <see cref="GetClientVersion"/></param>
        /// <param name="clientProfile"></param>
        /// <returns></returns>
        internal static SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision, bool fipsEnabled, ClientVersion clientVersion, ClientProfile clientProfile)
        {
            // result is the configured version that will be returned. The steps below set its
            // ForceUpgrade flag and may zero its numbers, while upgrade supplies the force rules.
            var upgrade = clientVersion.SmartClientUpgrade;
            var result = clientVersion.SmartClientVersion;
            
            var requestedVersion = new SCVersion(major, minor, revision);
            // The first matching rule wins and ends the loop. Specific forces only on an exact
            // match, and Below forces on any version up to and including its own; for example, a
            // Below rule at 20.1 forces a client at 19.1.
            foreach (var forceUpgrade in upgrade.VersionList)
            {
                if (forceUpgrade.Type == ForceType.Specific && requestedVersion == forceUpgrade.Version)
                {
                    result.ForceUpgrade = true;
                    break;
                }
                if (forceUpgrade.Type == ForceType.Below && requestedVersion <= forceUpgrade.Version)
                {
                    result.ForceUpgrade = true;
                    break;
                }
            }
            
            // Special requirement of 1.0 (Product 20.3 and Product 19.1) - No need to force upgrade if we allow read access
            if (requestedVersion.Major == 1 && requestedVersion.Minor == 0)
            {
                // This clears any flag the rule loop set, and the FIPS step below also exempts
                // 1.0, so a 1.0 client is never forced to upgrade.
                result.ForceUpgrade = false; // does not need upgrade
            }

            // Override custom message from client profile
            var xDoc = LoadClientProfileSettingsXml(clientProfile.SettingsXml);
            // A Value found for this key replaces the configured message even when it is empty
            // text; a missing key keeps the configured message.
            if (GetProfileSetting(xDoc, "ApplicationNewSCVersionText", out string msg))
            {
                result.UpgradeInfo.Message = msg;
            }
            
            // If FIPS is activated, only version 20.3 or higher and 1.0 readers will function
            if (fipsEnabled && requestedVersion < new SCVersion(20, 3, ""))
            {
                // Allow SC 1.0 to connect even if version in database is below 20.3
                if (requestedVersion.Major != 1 || requestedVersion.Minor != 0)
                {
                    // Reached only when FIPS is on and the client is below 20.3 (for example
                    // 19.1). It overrides both the rule list and the profile.
                    result.ForceUpgrade = true;
                }
            }

            // The rest only matters when the configured version is newer than the client's; if it
            // is equal or older, the result goes back with its full numbers and ForceUpgrade flag.
            if (new SCVersion(result.Major, result.Minor, result.Revision) > requestedVersion)
            {
                // The version being sent to the client is higher than the client's version
                // get the window setting and see if the client should be forced to be upgraded
                GetProfileSetting(xDoc, "ApplicationNewSCVersionWindow", out string window);
                // The window test is an exact, case-sensitive match on Show, and a missing setting
                // yields null, which also hides the version. Example: configured 21.1, client
                // 20.3, not forced, window absent; the reply carries 0.0 with an empty revision.
                if (!result.ForceUpgrade && !string.Equals("Show", window, StringComparison.Ordinal))
                {
                    // We are not asked to force upgrade by profile and do not want to warn the user with the higher version
                    // signal back zero version numbers, which means the client can continue
                    result.Major = 0;
                    result.Minor = 0;
                    result.Revision = string.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches the ClientVersion system setting and parses it into the upgrade rules and the
        /// version to offer; the server component is disposed before parsing begins.
        /// </summary>
        private ClientVersion GetClientVersion(IGeminiRequestContext requestContext)
        {
            string clientVersionXml;
            using (var serverComponent = requestContext.CreateManagementServerComponent())
            {
                clientVersionXml = serverComponent.GetSystemSetting("ClientVersion");
            }
            return ClientVersionConfig.GetSmartClientVersion(clientVersionXml, _oemResources);
        }

        /// <summary>
        /// This function returns the SmartClientVersion for the API NonSecure Web Service GetSmartClientVersion() call
        /// </summary>
        public SmartClientVersion GetSmartClientVersion(IGeminiRequestContext requestContext)
        {
            var activeClientProfile = ClientProfile.QueryActiveSmartClientProfile(requestContext);
            var fipsEnabled = CryptoConfig.AllowOnlyFipsAlgorithms;
            
            return GetSmartClientVersion(requestContext, activeClientProfile, fipsEnabled);
        }

        /// <summary>
        /// Applies the same profile-text and FIPS steps as the static check, but there is no caller
        /// version, so FIPS compares the configured version itself against 20.3 using major and
        /// minor only.
        /// </summary>
        internal SmartClientVersion GetSmartClientVersion(IGeminiRequestContext requestContext, ClientProfile activeClientProfile, bool fipsEnabled)
        {
            var clientVersion = GetClientVersion(requestContext);

            // Override custom message from client profile
            var xDoc = LoadClientProfileSettingsXml(activeClientProfile.SettingsXml);
            if (GetProfileSetting(xDoc, "ApplicationNewSCVersionText", out string msg))
            {
                clientVersion.SmartClientVersion.UpgradeInfo.Message = msg;
            }

            // If FIPS is activated, only version 20.3 or higher and 1.0 readers will function
            if (fipsEnabled)
            {
                if (new SCVersion(clientVersion.SmartClientVersion.Major, clientVersion.SmartClientVersion.Minor) < new SCVersion(20, 3))
                    clientVersion.SmartClientVersion.ForceUpgrade = true;
            }

            // With no caller version there is no newer-than test, so any unforced result is zeroed
            // unless the window setting is exactly Show.
            if (!clientVersion.SmartClientVersion.ForceUpgrade)
            {
                // The version being sent to the client is higher than the client's version
                // get the window setting and see if the client should be forced to be upgraded
                GetProfileSetting(xDoc, "ApplicationNewSCVersionWindow", out string window);
                if (!string.Equals("Show", window, StringComparison.Ordinal))
                {
                    // We are not asked to force upgrade by profile and do not want to warn the user with the higher version
                    // signal back zero version numbers, which means the client can continue
                    clientVersion.SmartClientVersion.Major = 0;
                    clientVersion.SmartClientVersion.Minor = 0;
                    clientVersion.SmartClientVersion.Revision = string.Empty;
                }
            }

            return clientVersion.SmartClientVersion;
        }


        /// <summary>
        /// Parses with DTD processing prohibited, so input containing a DOCTYPE throws
        /// XmlException, and a null string throws ArgumentNullException from StringReader.
        /// </summary>
        private static XmlDocument LoadClientProfileSettingsXml(string clientProfileSettingsXml)
        {
            using (var stringReader = new StringReader(clientProfileSettingsXml))
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                var xDoc = new XmlDocument();
                xDoc.Load(xmlReader);
                return xDoc;
            }
        }

        /// <summary>
        /// Finds the first Value under any Settings/Setting whose key attribute equals settingName.
        /// It returns false with a null value when none exists, and true with the InnerText
        /// (possibly empty) when one is found.
        /// </summary>
        private static bool GetProfileSetting(XmlDocument xDoc, string settingName, out string value)
        {
            var node = xDoc.SelectSingleNode($"//Settings/Setting[@key='{settingName}']/Value");
            if (node == null)
            {
                value = null;
                return false;
            }
            value = node.InnerText;
            return true;
        }
    }
}
