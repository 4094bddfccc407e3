/*
 * Builds the Smart Client profile returned to a caller, as the web service ClientProfile with its
 * key, value and lock settings. All three public getters apply the same gate in order. Without the
 * SmartClientLogin license, or when the caller's SID may not log on with the Smart Client, they
 * return a locked-down default profile; with the SmartClientProfiles license they return the
 * active stored profile; otherwise they build a default profile from the older SmartClientSettings
 * role rights. The legacy variants serialize in legacy mode, which drops one map signing setting,
 * and GetClientProfileLegacy also encrypts selected settings through
 * ClientProfileLegacyEncryptionHelper first. Generated profiles come from
 * ClientProfileSpecification, keeping only the MC or All sections.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ClientProfile;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Management.Common;
using VideoOS.WebService.Common.ServerCommandService;
using ClientProfileSetting = VideoOS.Management.Common.ClientProfileSetting;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handle Client Profiles
    /// </summary>
    internal static class ClientProfileHandling
    {
        /// <summary>
        /// Fixed id given to every generated default or locked-down profile, so all of them share
        /// one id. SerializeClientProfile parses it as a Guid.
        /// </summary>
        private static string _defaultId = "F496E88C-4422-4A72-B1D5-7CCDE2ABC132";
        
        /// <summary>
        /// Legacy function for 2.0R2 release, where MC encryption of passwords is performed as first step
        /// </summary>
        /// <param name="withSettings"></param>
        /// <returns></returns>
        public static VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfileLegacy(IGeminiRequestContext requestContext, bool withSettings)
        {
            // Licensing is checked before role access, so an unlicensed system gets the
            // locked-down profile whatever the caller's roles are.
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientLogin"))
            {
                // Serialized in legacy mode, so the signing setting is left out here as well.
                return SerializeClientProfile(GetLockedDownClientProfile(), withSettings, true); // Therefore we need to let MC take locked down action as well. no sharing or user functions because of the default profile
            }

            // Allow client access is special.  It cannot use username/password based access for enabling SC operation
            using (GeminiRequestContext context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                // The check runs under a system context, disposed at the end of the using block,
                // but tests the caller's own SID.
                if (!Role.AllowClientLogOn(context, requestContext.AuthenticatedUserSid, ClientType.SmartClient))
                {
                    return SerializeClientProfile(GetLockedDownClientProfile(), withSettings, true);// Therefore we need to let MC take locked down action as well. no sharing or user functions because of the default profile
                }
            }

            if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
            {
                var activeSmartClientProfile = ClientProfile.QueryActiveSmartClientProfile(requestContext);

                // Encrypts the four selected settings in the profile XML and writes the result
                // back onto the queried profile before serialization.
                var encruptedSettingsXml = ClientProfileLegacyEncryptionHelper.LegacyClientProfileSettingsEncrypt(activeSmartClientProfile.SettingsXml);
                activeSmartClientProfile.SettingsXml = encruptedSettingsXml;

                return SerializeClientProfile(activeSmartClientProfile, withSettings, true);
            }
            // Reached only when login is licensed and allowed but profiles are not licensed.
            return GetClientProfileInternal(requestContext, withSettings);
        }

        /// <summary>
        /// Legacy function for 2.0R3 release, where MC encryption of passwords is NOT performed as first step
        /// </summary>
        /// <param name="withSettings"></param>
        /// <returns></returns>
        public static VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfileLegacy20R3(IGeminiRequestContext requestContext, bool withSettings)
        {
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientLogin"))
            {
                return SerializeClientProfile(GetLockedDownClientProfile(), withSettings, true); // Therefore we need to let MC take locked down action as well. no sharing or user functions because of the default profile
            }

            // Allow client access is special.  It cannot use username/password based access for enabling SC operation
            using (GeminiRequestContext context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                if (!Role.AllowClientLogOn(context, requestContext.AuthenticatedUserSid, ClientType.SmartClient))
                {
                    return SerializeClientProfile(GetLockedDownClientProfile(), withSettings, true);// Therefore we need to let MC take locked down action as well. no sharing or user functions because of the default profile
                }
            }

            if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
            {
                var activeSmartClientProfile = ClientProfile.QueryActiveSmartClientProfile(requestContext);

                // Same as the path above, but the settings XML goes out without the legacy
                // encryption step.
                return SerializeClientProfile(activeSmartClientProfile, withSettings, true);
            }
            return GetClientProfileInternal(requestContext, withSettings);
        }

        /// <summary>
        /// Get Client Profile for the caller.
        /// </summary>
        public static VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile(IGeminiRequestContext requestContext, bool withSettings)
        {
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientLogin"))
            {
                // Not serialized in legacy mode, so the map signing setting stays in the output.
                return SerializeClientProfile(GetLockedDownClientProfile(), withSettings); // Therefore we need to let MC take locked down action as well. no sharing or user functions because of the default profile
            }

            // Allow client access is special.  It cannot use username/password based access for enabling SC operation
            using (GeminiRequestContext context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                if (!Role.AllowClientLogOn(context, requestContext.AuthenticatedUserSid, ClientType.SmartClient))
                {
                    return SerializeClientProfile(GetLockedDownClientProfile(), withSettings);// Therefore we need to let MC take locked down action as well. no sharing or user functions because of the default profile
                }
            }

            if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
            {
                var activeSmartClientProfile = ClientProfile.QueryActiveSmartClientProfile(requestContext);
                return SerializeClientProfile(activeSmartClientProfile, withSettings);
            }
            return GetClientProfileInternal(requestContext, withSettings);
        }

        private static VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfileInternal(IGeminiRequestContext requestContext, bool withSettings)
        {
            // Old style
            var settingValue = ServerInformation.GetSystemSetting(requestContext, "SmartClientSettings");
            if (!string.IsNullOrEmpty(settingValue))
            {
                // Reads the caller's roles with expanded membership; each role's live, playback
                // and setup flags are then ORed together.
                var currentUserInfo = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded);
                bool liveRight = false;
                bool playbackRight = false;
                bool setupRight = false;

                var clientSettings = ClientSettings.GetFromXml(settingValue);
                // A user in no roles keeps all three rights false.
                foreach (var roleId in currentUserInfo.MemberOfRoles)
                {
                    var clientSetting = clientSettings.FirstOrDefault(r => r.RoleId.Equals(roleId));
                    // A role with no entry in the old settings grants every right and ends the
                    // loop. Example: role A allows only live and role B only playback, giving live
                    // and playback but not setup; adding a role C with no entry makes all three
                    // true.
                    if (clientSetting == null)
                    {
                        liveRight = true;
                        playbackRight = true;
                        setupRight = true;
                        break;
                    }
                    liveRight = clientSetting.Live || liveRight;
                    playbackRight = clientSetting.Playback || playbackRight;
                    setupRight = clientSetting.Setup || setupRight;
                }
                return SerializeClientProfile(GetDefaultClientProfileAndMerge(liveRight, playbackRight, setupRight), withSettings);
            }
            // With no old-style setting stored, the default profile grants all three rights.
            return SerializeClientProfile(GetDefaultClientProfileAndMerge(true, true, true), withSettings);
        }

        /// <summary>
        /// Get the default client profile from the information in the specification
        /// </summary>
        private static ClientProfile GetDefaultClientProfileAndMerge(bool live, bool playback, bool setup)
        {
            // LastModified is set to the current UTC time, so each call yields a new timestamp
            // even when nothing changed.
            ClientProfile clientProfile = new ClientProfile();
            clientProfile.Id = _defaultId;
            clientProfile.Name = "Default";
            clientProfile.LastModified = DateTime.UtcNow;
            clientProfile.IsDefaultProfile = true;
            clientProfile.Profiletype = ClientProfileType.SmartClientProfile;

            var specification = new ClientProfileSpecification();
            var clientProfileSettingsXml = new ClientProfileSettings();
            foreach (var clientProfileSection in specification.Sections)
            {
                // Only sections for MC or All go into the profile, and each setting starts from
                // its specification default value and default lock.
                if (clientProfileSection.App != "MC" && clientProfileSection.App != "All")
                    continue;
                foreach (var clientProfileSetting in clientProfileSection.Settings)
                {
                    ClientProfileSetting profileSetting = new ClientProfileSetting(clientProfileSetting.ID, clientProfileSetting.DefaultValue, clientProfileSetting.DefaultLocked);
                    clientProfileSettingsXml.Add(profileSetting);
                }
            }

            // Merge role settings
            MergeClientSettings(clientProfileSettingsXml, live, playback, setup);

            // The merged settings are turned back into XML, which SerializeClientProfile parses
            // again.
            clientProfile.SettingsXml = ClientProfileSettings.GetAsXml(clientProfileSettingsXml);

            return clientProfile;
        }

        /// <summary>
        /// For compatability with 2.0, 2.1 & 2.1a SC: Merge role based settings of live, playback and setup
        /// into the client profile format. If the setting value is not converted into enum string, 
        /// the not allowed action would display in SC.
        /// When merge value into non-existed option, the merge will not affact anything.
        /// If a user is more granted, i.e. one of the roles has permissions a user lacks, a full
        /// profile will be created and all options will be enabled for compatibility with newer SCs.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="live"></param>
        /// <param name="playback"></param>
        /// <param name="setup"></param>
        ///         
        //2018R3 changing to merge in with defaults rather than replacing a default profile

        private static void MergeClientSettings(ClientProfileSettings settings, bool live, bool playback, bool setup)
        {
            // The playback right also drives BookmarkTab, so the bookmark tab follows playback.
            // Each right becomes Available or Unavailable.
            SetClientProfileSetting(settings[OptionId.AllowLive.ToString()], live);
            SetClientProfileSetting(settings[OptionId.AllowPlayback.ToString()], playback);
            SetClientProfileSetting(settings[OptionId.BookmarkTab.ToString()], playback);
            SetClientProfileSetting(settings[OptionId.ToggleSetupEnabled.ToString()], setup);
        }
        private static void SetClientProfileSetting(ClientProfileSetting setting, bool value)
        {
            if (value)
                setting.Value = OptionAvailable.Available.ToString();
            else
                setting.Value = OptionAvailable.Unavailable.ToString();
        }

        /// <summary>
        /// Get the default client profile from the information in the specification - all settings are the 'locked down'
        /// </summary>
        private static ClientProfile GetLockedDownClientProfile()
        {
            // Built like the merged default, except that every setting is locked and positive
            // values are turned into their negative counterparts.
            ClientProfile clientProfile = new ClientProfile();
            clientProfile.Id = _defaultId;
            clientProfile.Name = "Default";
            clientProfile.LastModified = DateTime.UtcNow;
            clientProfile.IsDefaultProfile = true;
            clientProfile.Profiletype = ClientProfileType.SmartClientProfile;

            var specification = new ClientProfileSpecification();
            var clientProfileSettingsXml = new ClientProfileSettings();
            foreach (var clientProfileSection in specification.Sections)
            {
                if (clientProfileSection.App != "MC" && clientProfileSection.App != "All")
                    continue;
                foreach (var clientProfileSetting in clientProfileSection.Settings)
                {
                    ClientProfileSetting profileSetting = new ClientProfileSetting(clientProfileSetting.ID, clientProfileSetting.DefaultValue, clientProfileSetting.DefaultLocked);
                    // Every setting is locked, StartView included; only the value rewriting below
                    // skips StartView.
                    profileSetting.Locked = true;
                    if (profileSetting.Key != OptionId.StartView.ToString()) // Special, StartView is left open to give a chance to user choice if a role is not available and default profile is used
                    {
                        // Comparisons ignore case, and a value that matches none of these pairs
                        // stays as it is. Example: Available becomes Unavailable, Yes becomes No,
                        // Show becomes Hide.
                        if (string.Compare(profileSetting.Value, OptionAvailable.Available.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            profileSetting.Value = OptionAvailable.Unavailable.ToString();
                        if (string.Compare(profileSetting.Value, OptionYesNo.Yes.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            profileSetting.Value = OptionYesNo.No.ToString();
                        if (string.Compare(profileSetting.Value, OptionShowHide.Show.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            profileSetting.Value = OptionShowHide.Hide.ToString();
                        if (string.Compare(profileSetting.Value, OptionEnabled.Enabled.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            profileSetting.Value = OptionEnabled.Disabled.ToString();
                        // Both LiveView and OnVMSServerLoadLastSavedView become PlaybackView.
                        if (string.Compare(profileSetting.Value, OptionStartView.LiveView.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(profileSetting.Value, OptionStartView.OnVMSServerLoadLastSavedView.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            profileSetting.Value = OptionStartView.PlaybackView.ToString();
                    }
                    clientProfileSettingsXml.Add(profileSetting);
                }
            }
            clientProfile.SettingsXml = ClientProfileSettings.GetAsXml(clientProfileSettingsXml);
            return clientProfile;
        }
        /// <summary>
        /// Converts a stored profile into the service contract. profile.Id must parse as a Guid,
        /// and SettingsLastModified simply copies LastModified.
        /// </summary>
        private static VideoOS.WebService.Common.ServerCommandService.ClientProfile SerializeClientProfile(ClientProfile profile, bool withSettings, bool legacy = false)
        {
            VideoOS.WebService.Common.ServerCommandService.ClientProfile clientProfile = new VideoOS.WebService.Common.ServerCommandService.ClientProfile();
            clientProfile.Id = new Guid(profile.Id);
            clientProfile.Name = profile.Name;
            clientProfile.Description = profile.Description;
            clientProfile.LastModified = profile.LastModified;
            clientProfile.SettingsLastModified = profile.LastModified;

            // The XML is parsed even when withSettings is false; in that case the settings array
            // comes back empty, never null.
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(profile.SettingsXml);
            var nodeIterator = xDoc.CreateNavigator().Select("//Settings/Setting");
            List<VideoOS.WebService.Common.ServerCommandService.ClientProfileSetting> settings = new List<VideoOS.WebService.Common.ServerCommandService.ClientProfileSetting>();
            if (withSettings)
            {
                foreach (XPathNavigator node in nodeIterator)
                {
                    var key = node.GetAttribute("key", String.Empty);
                    // In legacy mode the GisMapGoogleMapSigningSecret setting, matched ignoring
                    // case, is left out of the reply.
                    if (legacy && !string.IsNullOrEmpty(key) && key.Equals("GisMapGoogleMapSigningSecret", StringComparison.OrdinalIgnoreCase))
                        continue;

                    // Each Setting node is expected to carry Value and Locked children.
                    var value = node.SelectSingleNode("Value").Value;
                    bool locked;
                    // bool.TryParse accepts True or False in any case; anything else, including
                    // empty text, counts as unlocked.
                    if (!bool.TryParse(node.SelectSingleNode("Locked").Value, out locked))
                        locked = false;
                    VideoOS.WebService.Common.ServerCommandService.ClientProfileSetting profileSetting = new VideoOS.WebService.Common.ServerCommandService.ClientProfileSetting();
                    profileSetting.Key = key;
                    profileSetting.Value = value;
                    profileSetting.Locked = locked;
                    settings.Add(profileSetting);
                }
            }
            clientProfile.ClientProfileSettings = settings.ToArray();
            return clientProfile;
        }
    }

    /// <summary>
    /// Intermediate class to handle a concrete encrypted setting in the client profile
    /// </summary>
    public sealed class ClientProfileLegacyEncryptionHelper
    {
        /// <summary>
        /// The private constructor leaves only the static methods usable.
        /// </summary>
        private ClientProfileLegacyEncryptionHelper()
        {
            // Cannot be instantiated
        }

        /// <summary>
        /// Encrypt MC client profile settings
        /// </summary>
        /// <param name="clientProfileSettingXml">MC settings XML</param>
        /// <returns>Returns the string with encrypted value, which are sent to SC to store</returns>
        public static string LegacyClientProfileSettingsEncrypt(string clientProfileSettingXml)
        {
            // Null or empty input is returned as it came, without parsing.
            if (string.IsNullOrEmpty(clientProfileSettingXml))
            {
                return clientProfileSettingXml;
            }

            // Parse client profile setting XML.
            var xDoc = System.Xml.Linq.XDocument.Parse(clientProfileSettingXml);

            // Selects settings by key, ignoring case. Where is lazy, so the filter runs once for
            // Count and again in the loop below.
            var xSettings = xDoc.Descendants("Setting").Where(
                d => d.Attribute("key").Value.Equals("ExportSmartClientPlayerEncryptPassword", StringComparison.OrdinalIgnoreCase)
                     || d.Attribute("key").Value.Equals("GisMapBingMapKey", StringComparison.OrdinalIgnoreCase)
                     || d.Attribute("key").Value.Equals("GisMapGoogleMapClientId", StringComparison.OrdinalIgnoreCase)
                     || d.Attribute("key").Value.Equals("GisMapGoogleMapPrivateKey", StringComparison.OrdinalIgnoreCase)
                );

            // When none of the four keys is present, the original string is returned untouched,
            // keeping its exact formatting.
            if (xSettings == null || xSettings.Count() == 0)
            {
                return clientProfileSettingXml;
            }

            foreach (System.Xml.Linq.XElement xSetting in xSettings)
            {
                // Empty values stay empty; all others are replaced in place by Base64 ciphertext.
                var value = xSetting.Element("Value").Value;
                if (!string.IsNullOrEmpty(value))
                {
                    string encryptedText = EncryptLegacy(value);
                    xSetting.SetElementValue("Value", encryptedText);
                }
            }

            // The whole document is serialized again, so the returned text can differ in layout
            // from the input.
            return xDoc.ToString();
        }

        /// <summary>
        /// Builds an EncryptionHelper from an inline configuration naming RC2 with Deflate
        /// compression. A new helper is created on every call.
        /// </summary>
        private static VideoOS.Common.Utilities.Cryptography.EncryptionHelper CreateLegacyEncryptionHelper()
        {
            // this configuration are hardcoded from MC in 19.x
            var encryptionConfiguration =
                @"<?xml version=""1.0"" encoding=""utf-16""?>
                  <SymmetricAlgorithmConfiguration>
                      <Algorithm>RC2</Algorithm>
                      <Key>LEGACY_KEY_PLACEHOLDER</Key>
                      <IV>LEGACY_IV_PLACEHOLDER</IV>
                      <Compression>Deflate</Compression>
                  </SymmetricAlgorithmConfiguration>";

            return new VideoOS.Common.Utilities.Cryptography.EncryptionHelper(encryptionConfiguration);
        }
        /// <summary>
        /// Encrypts one setting value and Base64-encodes the bytes so they can be stored as XML
        /// text. It is called once for each non-empty value.
        /// </summary>
        private static string EncryptLegacy(string setting)
        {
            var helper = CreateLegacyEncryptionHelper();
            var encrypted = helper.EncryptStringData(setting);

            return Convert.ToBase64String(encrypted);
        }
    }
}
