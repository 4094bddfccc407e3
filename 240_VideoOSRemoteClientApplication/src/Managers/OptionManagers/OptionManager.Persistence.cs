using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.StateTriggerData;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Shared.ServerAPI;
using OptionChangeReason = VideoOS.UI.Common.Managers.OptionChangeReason;

namespace VideoOS.RemoteClient.Application.Managers.OptionManagers
{
    public partial class OptionManager : IOptionManager, IDisposable
    {
        private static readonly Guid _optionSettingsGuidTo2020R3 = new Guid("CDE44C33-8A6F-4367-8930-E23951E7C18E");

        private static readonly Guid _optionSettingsGuidFrom2021R1 = new Guid("BCBE9A45-E1B5-4202-BB22-C675370FAE05");

        private static readonly string _cacheFileVersion = "1.0";

        private static readonly ConcurrentDictionary<OptionGroup, string> _optionGroupDisplayTitles = new ConcurrentDictionary<OptionGroup, string>();

        #region internal interface

        private void AddOptionsToInternalList(IEnumerable<OptionBase> options)
        {
            foreach (OptionBase option in options)
            {
                if (!_options.ContainsKey(option.OptionId))
                {
                    _options.Add(option.OptionId, option);
                }
            }
        }

        /// <summary>
        /// Applies only the incoming options that are dirty and that exist in the internal list.
        /// The return values tell the caller which version store, or both, has to be saved.
        /// </summary>
        private (bool containsOptionV1, bool containsOptionV2 ) ApplyOptionsToInternalList(IList<OptionBase> options, bool sendEvents = true)
        {
            List<OptionId> changedOptions = new List<OptionId>();

            foreach (OptionBase option in options)
            {
                OptionBase existingOption;

                if (option.IsDirty && _options.TryGetValue(option.OptionId, out existingOption) && existingOption.ApplyOption(option))
                {
                    changedOptions.Add(option.OptionId);
                }
            }

            if (sendEvents && changedOptions.Any())
            {
                FireOptionChanged(new OptionChangedEventArgs(changedOptions, OptionChangeReason.UserChange));
            }

            // Compile that information about the options that have changed needs saving
            // to either or both the 2020 R3 and 2021 R1 option store
            bool saveUserDataTo2020R3 = false;
            bool saveUserDataFrom2021R1 = false;

            // The two server-option entries are excluded because they are written separately or
            // not at all. A change to only these entries therefore requests no save.
            foreach (OptionId changedOptionId in changedOptions.Except(new[] { OptionId.UnknownServerOptions, OptionId.NeverUpdateServerOptions }))
            {
                // Should result in an options file nearly identical to the one from 2021 R1 to avoid a version roll-back later.
                // Unknown server options are saved below.
                if (_options[changedOptionId].OptionAddedVersion == OptionBase.OptionAddedVersions.To2020R3)
                {
                    saveUserDataTo2020R3 = true;
                }
                else
                {
                    saveUserDataFrom2021R1 = true;
                }

                // Once both stores are flagged, the remaining options cannot change the result.
                if (saveUserDataTo2020R3 && saveUserDataFrom2021R1)
                {
                    break;
                }
            }

            return (saveUserDataTo2020R3, saveUserDataFrom2021R1);
        }

        /// <summary>
        /// Returns true only if every requested store was saved with an Ok result. The dirty flags
        /// are cleared per store, so a store whose save failed keeps its dirty options for the next
        /// attempt.
        /// </summary>
        private async Task<bool> SaveUserData(bool saveUserOptionsTo2020R3, bool saveUserOptionsFrom2021R1, CancellationToken cancellationToken)
        {
            // Note: this function will return false in Simple Mode.

            bool retVal = true;

            // Get the option(s) available to save
            (XmlDocument userOptionsTo2020R3, XmlDocument userOptionsFrom2021R1) = GenerateOptionDocuments(includeUnknownOptions: true, includeSecretOptions: !_controllerManager.ApplicationController.IsOffline);

            XmlNode userOptionsTo2020R3Node = userOptionsTo2020R3.SelectSingleNode("Options");
            XmlNode userOptionsFrom2021R1Node = userOptionsFrom2021R1.SelectSingleNode("Options");

            // Prepare the xml before saving them to the server

            CustomSettingData userOptions2020R3 = new CustomSettingData();
            userOptions2020R3.CustomSettingDataXml = userOptionsTo2020R3Node;
            userOptions2020R3.DataVersion = _optionSettingVersion;

            CustomSettingData userOptionsFrom2021R1CustomSettingData = new CustomSettingData();
            userOptionsFrom2021R1CustomSettingData.CustomSettingDataXml = userOptionsFrom2021R1Node;
            userOptionsFrom2021R1CustomSettingData.DataVersion = _optionSettingVersion;

            SetCustomSettingResultType? result = null;

            // And finally, send the options to the server
            if (saveUserOptionsTo2020R3)
            {
                result = await _controllerManager.ServerCommandController.SetCustomSettingDataUser2Async(_optionSettingsGuidTo2020R3, userOptions2020R3, true, cancellationToken, false);
                if (result == SetCustomSettingResultType.Success)
                {
                    ClearDirtyFlags(OptionBase.OptionAddedVersions.To2020R3);
                }
                else
                {
                    retVal = false;
                }
            }

            if (saveUserOptionsFrom2021R1)
            {
                result = await _controllerManager.ServerCommandController.SetCustomSettingDataUser2Async(_optionSettingsGuidFrom2021R1, userOptionsFrom2021R1CustomSettingData, true, cancellationToken, false);
                if (result == SetCustomSettingResultType.Success)
                {
                    ClearDirtyFlags(OptionBase.OptionAddedVersions.From2021R1);
                }
                else
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The user options of both stores as the custom settings that an exported (offline) project keeps under the stores'
        /// own ids, so that the project loads them as the server's; secret options stay out, as in an offline save.
        /// </summary>
        public void ExportOptionSettings(out Guid customSettingsIdTo2020R3, out CustomSettingData customSettingDataTo2020R3,
            out Guid customSettingsIdFrom2021R1, out CustomSettingData customSettingDataFrom2021R1)
        {
            (XmlDocument userOptionsTo2020R3, XmlDocument userOptionsFrom2021R1) = GenerateOptionDocuments(includeUnknownOptions: true, includeSecretOptions: false);

            customSettingsIdTo2020R3 = _optionSettingsGuidTo2020R3;
            customSettingDataTo2020R3 = new CustomSettingData { CustomSettingDataXml = userOptionsTo2020R3.SelectSingleNode("Options"), DataVersion = _optionSettingVersion };
            customSettingsIdFrom2021R1 = _optionSettingsGuidFrom2021R1;
            customSettingDataFrom2021R1 = new CustomSettingData { CustomSettingDataXml = userOptionsFrom2021R1.SelectSingleNode("Options"), DataVersion = _optionSettingVersion };
        }

        private (XmlDocument userOptionsTo2020R3, XmlDocument userOptionsFrom2021R1) GenerateOptionDocuments(bool includeUnknownOptions, bool includeSecretOptions)
        {
            // The 2020 R3 document never receives unknown server options, whatever the caller
            // passes.
            return (GenerateOptionDocument(includeUnknownOptions: false, includeSecretOptions, optionAddedVersion: OptionBase.OptionAddedVersions.To2020R3), GenerateOptionDocument(includeUnknownOptions, includeSecretOptions, optionAddedVersion: OptionBase.OptionAddedVersions.From2021R1));
        }

        private XmlDocument GenerateOptionDocument(bool includeUnknownOptions, bool includeSecretOptions, OptionBase.OptionAddedVersions optionAddedVersion)
        {
            using (MemoryStream stm = new MemoryStream())
            {
                //Create Settings, see https://learn.microsoft.com/en-us/dotnet/api/system.xml.xmlwritersettings
                XmlWriterSettings xmlSettings = new XmlWriterSettings
                {
                    NewLineChars = Environment.NewLine, NewLineHandling = NewLineHandling.Entitize, NewLineOnAttributes = true, Indent = true,
                };

                //Create XmlWriter with built-in settings, see https://learn.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter.create
                XmlWriter customOptionWriter = XmlWriter.Create(stm, xmlSettings);

                //Write the start Element
                customOptionWriter.WriteStartDocument(true);
                customOptionWriter.WriteStartElement("Options");

                //Iterate over the options added in the given version
                foreach (OptionBase option in _options.Values.Where(option => option.OptionAddedVersion == optionAddedVersion))
                {
                    if (option.ReadOnly)
                    {
                        continue;
                    }

                    if (option.OptionId == OptionId.UnknownServerOptions || option.OptionId == OptionId.NeverUpdateServerOptions)
                    {
                        continue;
                    }

                    if (!includeSecretOptions && option is SecretStringOption)
                    {
                        // We are not saving secrets before we have logged in.
                        continue;
                    }

                    if (_neverUpdateServerOptions.ContainsKey(option.OptionId))
                    {
                        // Note: this code is theoretically not needed since the options above are removed from the dirty options set.
                        _neverUpdateServerOptions[option.OptionId].Serialize(customOptionWriter);
                        continue;
                    }

                    // When a saved advanced-mode copy exists, it is written instead of the live
                    // value.
                    if (_savedAdvancedModeOptions.ContainsKey(option.OptionId))
                    {
                        _savedAdvancedModeOptions[option.OptionId].Serialize(customOptionWriter);
                    }
                    else
                    {
                        option.Serialize(customOptionWriter);
                    }
                }

                if (includeUnknownOptions)
                {
                    // The unknown option manager will write back any unknown options that we received.
                    // This is because some version writes back the complete set of options at logout.
                    // So an older version could possibly rewrite options that it didn't understand and
                    // thereby destroy values saved by a newer version of the application.
                    foreach (XmlNode unknownServerOption in _unknownServerOptions)
                    {
                        customOptionWriter.WriteRaw(unknownServerOption.OuterXml);
                    }
                }

                //Write the close Element
                customOptionWriter.WriteEndElement();
                customOptionWriter.WriteEndDocument();
                customOptionWriter.Flush();

                // The stream is rewound so the document loads from the written bytes. The writer
                // is flushed first, or the stream could be incomplete.
                stm.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(stm); // load Fills Memory stream with the Custom Options.
                customOptionWriter.Close();

                return doc;
            }
        }

        /// <summary>
        /// Does nothing when there is no profile or no settings. In that case no option's
        /// FollowServer is changed, because the disabling pass below is never reached.
        /// </summary>
        private void MergeClientProfile()
        {
            bool saveUserDataTo2020R3 = false;
            bool saveUserDataFrom2021R1 = false;

            if (_clientProfile == null || _clientProfile.ClientProfileSettings == null)
            {
                return;
            }

            foreach (ClientProfileSetting s in _clientProfile.ClientProfileSettings)
            {
                try
                {
                    OptionId optionId;

                    // Keys that do not match an OptionId are logged and skipped. Any other
                    // exception for one setting is caught below, so one bad setting does not stop
                    // the rest.
                    if (!Enum.TryParse(s.Key.ToString(), out optionId))
                    {
                        _logger.LogDebug("LoadClientProfile EXCEPTION, key={Key} value={Value} exception=Could not parse the Option Enum", s.Key, s.Value);
                        continue;
                    }

                    OptionBase option;

                    if (!_options.TryGetValue(optionId, out option))
                    {
                        continue;
                    }

                    // This marks the option as present on the server. After the loop, every option
                    // without this mark gets FollowServer set to Disabled.
                    option.AvailableOnServer = true;

                    // Set an updated server value of this option based on the available data.

                    if (option is EnumOption)
                    {
                        EnumOption o = (option as EnumOption);

                        if (Enum.IsDefined(o.EnumType, s.Value.ToString()))
                        {
                            o.ServerValue = (Enum)Enum.Parse(o.EnumType, s.Value.ToString());
                        }
                        else
                        {
                            _logger.LogDebug("LoadClientProfile EXCEPTION, key={Key} value={Value} exception=Could not parse the EnumOption value", s.Key, s.Value);
                            continue;
                        }
                    }
                    else if (option is IntegerOption)
                    {
                        IntegerOption o = (option as IntegerOption);
                        // A non-numeric or overflowing value throws here and is handled by the
                        // catch for this setting.
                        o.ServerValue = Int32.Parse(s.Value, CultureInfo.InvariantCulture);
                    }
                    else if (option is StringOption)
                    {
                        StringOption o = (option as StringOption);
                        o.ServerValue = s.Value.ToString();
                    }
                    else if (option is SecretStringOption)
                    {
                        SecretStringOption o = (option as SecretStringOption);
                        o.ServerValue = s.Value.ToString();
                    }
                    else if (option is CustomTimeZoneOption)
                    {
                        CustomTimeZoneOption o = (option as CustomTimeZoneOption);
                        o.SetServerValueFromId(s.Value);
                    }
                    else if (option is CustomOption)
                    {
                        CustomOption o = (option as CustomOption);
                        o.SetServerValue(s.Value, true);
                    }

                    // Option has been locked by Management Client
                    // Update flags to indicate this is to be forced

                    if (s.Locked)
                    {
                        // Some options have a FollowServerType of Disabled but ReadOnly==false
                        // In this case we want to make sure that we send back the *default* value
                        // of the option when saving the user options.
                        // Note: This is probably not the smartest approach, first choice would
                        // obviously be to add ReadOnly==false to the FollowServerType.Disabled
                        // options. So that the dirty flag doesn't need to be set.
                        if (option.FollowServer == OptionBase.FollowServerType.Disabled && !option.ReadOnly)
                        {
                            if (option.OptionAddedVersion == OptionBase.OptionAddedVersions.To2020R3)
                            {
                                saveUserDataTo2020R3 = true;
                            }
                            else
                            {
                                saveUserDataFrom2021R1 = true;
                            }
                        }

                        // Locking overrides the option's own FollowServer setting. This must come
                        // before the check below so that a locked option always applies the server
                        // value.
                        option.FollowServer = OptionBase.FollowServerType.Forced;
                    }

                    // Option should follow server options or has been locked by Management Client
                    // Update data on client to reflect this.

                    if (option.FollowServer != OptionBase.FollowServerType.Disabled)
                    {
                        bool wasModified = false;

                        // Special case, snapshot folder only updates if the second value is "SnapshotBehaviourSaveLastUserFolder"
                        if (option is StringOption && ((StringOption)option).ServerValue.Equals("ClientProfileSettingDefaultSnapshotPath", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Don't save this option. We need this option currently to compare with the other option when choosing the last user folder option.
                        }
                        // Save the merged option values.
                        else
                        {
                            wasModified = option.ApplyServerValue();
                        }

                        if (wasModified && !option.ReadOnly)
                        {
                            if (option.OptionAddedVersion == OptionBase.OptionAddedVersions.To2020R3)
                            {
                                saveUserDataTo2020R3 = true;
                            }
                            else
                            {
                                saveUserDataFrom2021R1 = true;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    _logger.LogDebug("LoadClientProfile EXCEPTION, key={Key} value={Value} exception={ExceptionMessage}", s.Key, s.Value, exception.Message);
                }
            }

            // One may disable (not visible) options on DRARIVEL Server setups /
            // or if RequireExplicitSecuredSettings is set to true.
            // Conclusion: in order to work for these situations we need to disable options that are not available on the server.
            {
                foreach (OptionBase option in _options.Values)
                {
                    if (!option.AvailableOnServer)
                    {
                        option.FollowServer = OptionBase.FollowServerType.Disabled;
                    }
                }
            }

            if (saveUserDataTo2020R3 || saveUserDataFrom2021R1)
            {
                // Make this code synchonized to avoid deadlock. From MergeClientProfile we cannot use async.
                Task.Run(async () =>
                {
                    bool retVal = await SaveUserData(saveUserDataTo2020R3, saveUserDataFrom2021R1, CancellationToken.None);
                    return retVal;
                }).Wait();
            }
        }

        private void WriteToCache(string userName, ClientProfile clientProfile)
        {
            if (clientProfile == null)
            {
                // Nothing to write. Should only happen during unit testing.
                return;
            }

            using (MemoryStream stm = new MemoryStream())
            {
                XmlTextWriter clientProfileCacheWriter = new XmlTextWriter(stm, Encoding.UTF8);
                clientProfileCacheWriter.WriteStartDocument(true);
                clientProfileCacheWriter.WriteStartElement("clientprofile");
                clientProfileCacheWriter.WriteElementString("fileversion", _cacheFileVersion);
                clientProfileCacheWriter.WriteElementString("id", clientProfile.Id.ToString());

                // A null name is written as an empty element because the reader rejects a missing
                // name node, and GenerateHashCode calls Name.GetHashCode. After a round trip, a
                // null name therefore comes back as an empty string.
                if (clientProfile.Name != null)
                {
                    clientProfileCacheWriter.WriteElementString("name", clientProfile.Name);
                }
                else
                {
                    clientProfileCacheWriter.WriteElementString("name", "");
                }

                if (clientProfile.Description != null)
                {
                    clientProfileCacheWriter.WriteElementString("description", clientProfile.Description);
                }
                else
                {
                    clientProfileCacheWriter.WriteElementString("description", "");
                }

                // The timestamps are stored as UTC with seven fraction digits and no zone marker.
                // ReadFromCacheAsync parses them with the same format string and then marks them
                // as UTC, so both formats must change together.
                clientProfileCacheWriter.WriteElementString("lastmodified", clientProfile.LastModified.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture));
                clientProfileCacheWriter.WriteElementString("settingslastmodified", clientProfile.SettingsLastModified.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture));
                clientProfileCacheWriter.WriteStartElement("settings");

                foreach (ClientProfileSetting s in clientProfile.ClientProfileSettings)
                {
                    clientProfileCacheWriter.WriteStartElement("setting");
                    clientProfileCacheWriter.WriteAttributeString("key", s.Key);
                    clientProfileCacheWriter.WriteAttributeString("value", s.Value);
                    clientProfileCacheWriter.WriteAttributeString("locked", s.Locked.ToString());
                    clientProfileCacheWriter.WriteEndElement();
                }

                clientProfileCacheWriter.WriteEndElement();
                // The hash is written after the settings element so the reader can rebuild the
                // profile from the file and compare. The reader parses it with Int32.TryParse, so
                // the invariant culture keeps negative sums in a form it accepts.
                clientProfileCacheWriter.WriteElementString("validate", GenerateHashCode(clientProfile).ToString(CultureInfo.InvariantCulture));
                clientProfileCacheWriter.WriteEndElement();
                clientProfileCacheWriter.WriteEndDocument();
                clientProfileCacheWriter.Flush();

                stm.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(stm); // load Fills Memory stream with the local cached ClientProfile.
                clientProfileCacheWriter.Close();

                try
                {
                    string clientProfileCachePath = GetClientProfileCachePath(userName, clientProfile);
                    string directory = Path.GetDirectoryName(clientProfileCachePath);
                    DirectoryInfo dirInfo = new DirectoryInfo(directory);
                    if (!dirInfo.Exists)
                    {
                        dirInfo.Create();
                    }

                    // The XML is protected per user name before writing. ReadFromCacheAsync must
                    // unprotect it with the same user name, or the read fails and the cache is
                    // treated as absent.
                    File.WriteAllText(clientProfileCachePath, DataProtectionUtility.Protect(doc.InnerXml, userName));
                }
                catch (Exception exception)
                {
                    _logger.LogError("Failed to write ClientProfile cache file\n{Exception}", exception);
                }
            }
        }

        private static async Task<ClientProfile> ReadFromCacheAsync(string userName, Guid clientProfileId, CancellationToken cancellationToken)
        {
            // Any failure here yields null, never a partial profile. A null result tells the
            // caller to rely on the server or the option defaults.
            ClientProfile clientProfile = new ClientProfile();
            List<ClientProfileSetting> _settingsList = new List<ClientProfileSetting>();
            clientProfile.Id = clientProfileId;

            //Create XML file to retrieve information from LocalAppData.
            XmlDocument xml = null;
            try
            {
                string clientProfileCachePath = GetClientProfileCachePath(userName, clientProfile);
                using (StreamReader reader = File.OpenText(clientProfileCachePath))
                {
                    string dataText = await reader.ReadToEndAsync();
                    string data = DataProtectionUtility.Unprotect(dataText, userName);

                    xml = new XmlDocument();
                    xml.LoadXml(data);
                }
            }
            catch (Exception)
            {
                // Failed to read the ClientProfile file. This is also OK, because we can settle for a
                // ClientProfile that only has the default values.
                xml = null;
            }

            if (xml == null)
            {
                // Getting here is OK. Can be the first time the user runs the application
                // in which case the client profile doesn't exist. So we just return and
                // the default values of the options will be used
                clientProfile = null;
            }
            else
            {
                // Get the clientProfile id and check it against the selected one.
                XmlNode clientProfileId2 = xml.SelectSingleNode("/clientprofile/id");
                if (clientProfileId2 != null)
                {
                    try
                    {
                        Guid cpId = new Guid(clientProfileId2.InnerText);
                        // A cache written for a different profile id is rejected even when its
                        // hash is valid.
                        if (cpId != clientProfileId)
                        {
                            // The clientProfileId from the cache is not equal to the one the user selected.
                            // The cache will be ignored. The Client Profile will be loaded from the Server next.
                            return null;
                        }
                    }
                    catch
                    {
                        // The clientProfileId from the cache could not be converted to a Guid.
                        // The cache will be ignored.
                        return null;
                    }
                }
                else
                {
                    // So..there was no value for the id. So the cache file is empty.
                    // This shouldn't happen. We can settle for the default values.
                    return null;
                }

                // Get the name and save it to the clientProfile
                XmlNode node = xml.SelectSingleNode("/clientprofile/name");
                if (node != null)
                {
                    clientProfile.Name = node.InnerText;
                }
                else
                {
                    // So..there was no value for the name. So the cache file is empty.
                    // This shouldn't happen. We can settle for the default values.
                    return null;
                }

                // Get the clientProfile description
                XmlNode cpDescriptionNode = xml.SelectSingleNode("/clientprofile/description");
                if (cpDescriptionNode != null)
                {
                    clientProfile.Description = cpDescriptionNode.InnerText;
                }
                else
                {
                    // So..there was no value for the description. So the cache file is empty.
                    // This shouldn't happen. We can settle for the default values.
                    return null;
                }

                // Get the clientProfile LastModified DateTime
                XmlNode cpLastModifiedNode = xml.SelectSingleNode("/clientprofile/lastmodified");
                if (cpLastModifiedNode != null)
                {
                    try
                    {
                        clientProfile.LastModified = DateTime.ParseExact(cpLastModifiedNode.InnerText, "yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                        clientProfile.LastModified = DateTime.SpecifyKind(clientProfile.LastModified, DateTimeKind.Utc);
                    }
                    catch (Exception)
                    {
                        // The clientProfile LastModifiedDateTime was in wrong format. We can settle for the default values.
                        return null;
                    }
                }
                else
                {
                    // So..there was no value for the LastModified. So we can settle for the default values.
                    return null;
                }

                // Get the clientProfile Setting LastModified DateTime
                XmlNode cpSettingsLastModifiedNode = xml.SelectSingleNode("/clientprofile/settingslastmodified");
                if (cpSettingsLastModifiedNode != null)
                {
                    try
                    {
                        clientProfile.SettingsLastModified = DateTime.ParseExact(cpSettingsLastModifiedNode.InnerText, "yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                        clientProfile.SettingsLastModified = DateTime.SpecifyKind(clientProfile.SettingsLastModified, DateTimeKind.Utc);
                    }
                    catch (Exception)
                    {
                        // The clientProfile LastModifiedDateTime was in wrong format. We can settle for the default values.
                        return null;
                    }
                }
                else
                {
                    // So..there was no value for SettingsLastModified. So we can settle for the default values.
                    return null;
                }

                // Get the clientProfile settings
                XmlNodeList cpSettingNodes = xml.SelectNodes("/clientprofile/settings/setting");
                foreach (XmlNode settingNode in cpSettingNodes)
                {
                    ClientProfileSetting setting = new ClientProfileSetting();
                    if (setting != null)
                    {
                        // A setting without a key, value or locked attribute throws here, and that
                        // exception is not caught inside this method.
                        setting.Key = settingNode.Attributes["key"].InnerText;
                        setting.Value = settingNode.Attributes["value"].InnerText;
                        setting.Locked = Convert.ToBoolean(settingNode.Attributes["locked"].InnerText, CultureInfo.InvariantCulture);
                        _settingsList.Add(setting);
                    }
                }

                clientProfile.ClientProfileSettings = _settingsList.ToArray();

                // Get the clientProfile hashCode
                XmlNode cpHashCodeNode = xml.SelectSingleNode("/clientprofile/validate");
                if (cpHashCodeNode != null)
                {
                    int cpHashCode;
                    if (!Int32.TryParse(cpHashCodeNode.InnerText, out cpHashCode))
                    {
                        // The clientProfile hashcode could not be convert to an int so cache is invalid and will be ignored.
                        return null;
                    }

                    // The profile is rebuilt from the file's id, name and settings, so any edit to
                    // those fields or to a setting's key, value or locked text changes the sum. A
                    // "locked" value that Convert.ToBoolean reads but that bool.ToString writes
                    // differently, such as "true" in lower case, still gives the same hash because
                    // the hash is taken from the parsed bool.
                    if (cpHashCode != GenerateHashCode(clientProfile))
                    {
                        // The calculated hashcode is incorrect. The clientprofile may have tampered with externally and we cannot trust it.
                        return null;
                    }
                }
                else
                {
                    // There was no hashcode save with the clientProfile. So the cache file may have been tampered with and is ignored.
                    return null;
                }
            }

            return clientProfile;
        }

        private static string GetClientProfileCachePath(string userName, ClientProfile clientProfile)
        {
            string encodedUserName;
            using (SHA1 sha1 = SHA1.Create())
            {
                encodedUserName = BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(userName.Replace(@"\", "")))).Replace("-", "");
            }

            // The application version is part of the name, so a cache written by another version
            // is never found and the profile comes from the server again. Example:
            // "{id}.{version}.{40 hex}.xml" placed under ClientProfiles.
            string fileName = FormattableString.Invariant($"{clientProfile.Id}.{Application.Version.Version}.{encodedUserName}.xml");
            return ApplicationDataPath.BuildApplicationDataFilePath("ClientProfiles\\" + fileName);
        }

        /// <summary>
        /// Sums string hash codes into an int and relies on unchecked wraparound, so overflow is
        /// expected and harmless. The value is compared only against a value computed in the same
        /// way by ReadFromCacheAsync. string.GetHashCode on .NET Framework is not randomized by
        /// default, so a file written by one run can be validated by a later run. Description, the
        /// timestamps and the file version are not part of the hash.
        /// </summary>
        private static int GenerateHashCode(ClientProfile clientProfile)
        {
            int retVal = 0;

            retVal += clientProfile.Id.ToString().GetHashCode();
            retVal += (clientProfile.Name ?? string.Empty).GetHashCode();

            foreach (ClientProfileSetting csetting in clientProfile.ClientProfileSettings)
            {
                retVal += csetting.Key.GetHashCode();
                retVal += csetting.Value.GetHashCode();
                retVal += csetting.Locked.ToString().GetHashCode();
            }

            return retVal;
        }

        private void RestoreOption(OptionBase optionBase)
        {
            // Throws if the option id is not in the list. The dirty flag is cleared so that a
            // restore never triggers a save.
            OptionBase option = _options[optionBase.OptionId];

            // Restore option values
            option.ApplyOption(optionBase);

            // Clear the dirty flag
            option.IsDirty = false;
        }

        /// <summary>
        /// Only enum options found in the list are changed. A value type not listed below keeps its
        /// value, but it is still hidden and marked not dirty.
        /// </summary>
        private void SuppressOption(OptionId optionId, bool settingSimpleMode = false)
        {
            OptionBase optionBase;

            // Lookup option
            if (!_options.TryGetValue(optionId, out optionBase))
            {
                return;
            }

            // Only enum options can be suppressed.
            EnumOption option = optionBase as EnumOption;
            if (option == null)
            {
                return;
            }

            // Keep options for restore, but not if we are overwriting them. Note: The overwritten options has been saved by RestoreAdvancedModeOptions().
            if (!settingSimpleMode)
            {
                // The first copy kept is the one preserved, so suppressing twice does not
                // overwrite the value to restore with an already suppressed value.
                if (!_neverUpdateServerOptions.ContainsKey(optionId))
                {
                    _neverUpdateServerOptions.Add(optionId, (OptionBase)optionBase.Clone());
                }
            }

            // Update the value
            if (option.Value is OptionAvailable)
            {
                option.SetValue(OptionAvailable.Available);
            }
            else if (option.Value is OptionShowHide)
            {
                option.SetValue(OptionShowHide.Show);
            }
            else if (option.Value is OptionBookmarkMode)
            {
                option.SetValue(OptionBookmarkMode.Automatic);
            }
            else if (option.Value is OptionGisMapCacheCleanUp)
            {
                option.SetValue(OptionGisMapCacheCleanUp.OnScClose);
            }
            else if (option.Value is OptionGisMapKeepState)
            {
                option.SetValue(OptionGisMapKeepState.AlwaysKeep);
            }
            else if (option.Value is OptionYesNo)
            {
                option.SetValue(OptionYesNo.Yes);
            }
            // Option value could be OptionEnabled
            else if (option.Value is OptionEnabled)
            {
                // To suppress and keep option enabled
                option.SetValue(OptionEnabled.Enabled);
            }

            // Hide option in the option dialog
            if (!settingSimpleMode)
            {
                optionBase.HideInOptionsDialog = true;
            }

            // Reset dirty flag after changing option in code.
            optionBase.IsDirty = false;
        }

        private void FireOptionChanged(OptionChangedEventArgs e)
        {
            // Listeners are notified only after options have loaded. The telemetry below is still
            // sent before then.
            if (OptionChanged != null && _optionsLoaded)
            {
                OptionChanged(this, e);
            }

            // Track changed option in telemetry.

            // Motion Smoothing
            if (e.HasOptionChanged(OptionId.LiveVideoPlayerMode))
            {
                EnumOption option = GetOption(OptionId.LiveVideoPlayerMode) as EnumOption;
                if (option != null)
                {
                    // The cast throws if the option's value is not an
                    // OptionVideoPlayerRendererMode.
                    OptionVideoPlayerRendererMode value = (OptionVideoPlayerRendererMode)option.Value;
                    string valueStr = value.ToString();
                    ClientControl.Instance.TelemetryClient.TrackEvent("Motion smoothing setting changed", new Dictionary<string, string> { { "To value", valueStr } }, null);
                }
            }
        }
        #endregion
    }
}
