/*
 * Turns a mobile server's flat property dictionary into a report dictionary keyed by the captions
 * shown in the admin UI. The single ConfigurationReport instance is filled once, at construction.
 * It builds a raw-key-to-caption table from the localized resources of several admin controls. It
 * also sets up the keys to drop, the value formatters, and the repeated groups such as export
 * rules, limitation levels and video upload channels. GetConfigurationReportProperties then runs
 * the report in four steps: a flat pass over plain properties, a special merge for direct
 * streaming, and one pass per repeated group through ProcessMultipleNodesNodes, each row being
 * built from a MultipleNodesConfiguration and its Mapping list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Performance;
using VideoOS.Mobile.Management;
using VideoOS.Platform;
using VideoOS.Mobile.Administrator.Admin.Mobile.Exports;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// Groups one text box, one progress bar and one delete button so they can be passed around
    /// together.
    /// </summary>
    internal class StatusElements
    {
        public TextBox TextBox { get; set; }
        public ProgressBar ProgressBar { get; set; }
        public Button DeleteButton { get; set; }
    }

    /// <summary>
    /// Singleton reached through Instance; the constructor is private, so all callers share the
    /// tables built here.
    /// </summary>
    internal class ConfigurationReport
    {
        #region Initialization methods

        /// <summary>
        /// The field initializers have already run, so every collection exists and the caption
        /// fields hold their defaults before these Init calls overwrite or fill them.
        /// </summary>
        private ConfigurationReport()
        {
            InitNameConvertor();
            InitRemovedItems();
            InitReplacedItems();
            InitPartialKeys();
        }

        /// <summary>
        /// Any raw key that contains one of these substrings is left out of the flat pass, because
        /// the repeated-group passes report it instead.
        /// </summary>
        private void InitPartialKeys()
        {
            _partialKeys.Add(VideoPushRoot);
            _partialKeys.Add(LimitationsLevelRoot);
            _partialKeys.Add(ExportRuleRoot);
            _partialKeys.Add("ExportMultipleEventsConfig");
        }

        /// <summary>
        /// Each call adds captions to _nameConvertor through Add, and some also append a
        /// MultipleNodesConfiguration, so together they decide the captions and the group order of
        /// the report.
        /// </summary>
        private void InitNameConvertor()
        {
            InitMobileControlNames();
            InitVideoUploadControlNames();
            InitExportsControlNames();
            InitPerformanceControlNames();
        }

        /// <summary>
        /// I needed this code in several places
        /// </summary>
        private static string GetEnabledName()
        {
            // Reads the logging check box caption from MobileUserControl, so every "enabled"
            // column or suffix reuses that one localized word.
            var resources = new ComponentResourceManager(typeof(MobileUserControl));
            string enabledRename = resources.GetString("checkBoxLoggingEnabled.Text");
            return enabledRename;
        }

        private void InitPerformanceControlNames()
        {
            string enabledRename = GetEnabledName();

            var performanceConfigurationResources = new ComponentResourceManager(typeof(VideoOS.Mobile.Administrator.Admin.Mobile.Performance.PerformanceConfiguration));
            var resources = new ComponentResourceManager(typeof(PerformanceControl));
            // The key here is the value _limitaionsRename holds at this moment, its field default,
            // because the next line reassigns the field only afterwards.
            var singleProperties = new Dictionary<string, string>(){{_limitaionsRename, "LimitationsLevelCount"}};
            _limitaionsRename = Add(resources, "lcLevelsOfLimitations.Text", "LimitationsLevelCount");
            var mappings = new List<Mapping>{
                            new Mapping(performanceConfigurationResources.GetString("cbLevelEnabled.Text"),"LimitationsLevelName"),
                            new Mapping(enabledRename,"LimitationsLevelActive"),
                            new Mapping(performanceConfigurationResources.GetString("lcCpuThreshold.Text"),"LimitationsLevelCPU"),
                            new Mapping(performanceConfigurationResources.GetString("lbBandwidthThreshold.Text"),"LimitationsLevelBandwidth"),
                            new Mapping(performanceConfigurationResources.GetString("lcMaxFPS.Text"),"LimitationsLevelFPS"),
                            new Mapping(performanceConfigurationResources.GetString("lcMaxImageResolution.Text"),"LimitationsLevelSize"),
                        };

            // Limitation levels are not indexed, so each row key is "<level name> - <caption>".
            // The level name comes from that level's LimitationsLevelName entry; if two levels
            // share a name, the second Add throws and that cell is dropped.
            _multipleNodesConfig.Add(new MultipleNodesConfiguration("LimitationsLevelCount",
                                                                    (dictionary, index) =>
                                                                    {
#pragma warning disable 612
                                                                    return dictionary[DictionaryHelper.GetParamPerIndexedValue("LimitationsLevelName", index)];
#pragma warning restore
                                                                    },
                                                                    mappings) { SinglePropMapping = singleProperties, Indexed = false });

            // Only the caption is recorded; there is no group wiring for this key.
            Add(resources, "labelLoggingWarningInterval.Text", "LoggingWarningInterval");
        }

        private void InitExportsControlNames()
        {
            string enabledRename = GetEnabledName();
            // The suffix is " (<enabled caption>)". Its purpose is that a flag and its value can
            // share one check box caption and still get distinct readable names.
            string exportsSubTipConcat = " (" + enabledRename + ")";
            var resources = new ComponentResourceManager(typeof(ExportsUserControl));
            var exportRuleResources = new ComponentResourceManager(typeof(AutoExportRuleForm));

            Add(resources, "checkBoxExportEnabled.Text", "ExportsEnabled");
            Add(resources, "checkBoxIncludeTimestamps.Text", "ExportsIncludeTimestamps");
            Add(resources, "labelExportLocation.Text", "ExportsLocation");
            Add(resources, "labelNotEnoughDisk.Text", "ExportsActionNoDiskSpace");
            Add(resources, "checkBoxDeleteOlder.Text", "ExportsDeleteOlderDays");
            Add(resources, "checkBoxDeleteBigger.Text", "ExportsLimitSizeMbValue");
            // The same resource as the ExportsDeleteOlderDays line, made distinct only by the
            // suffix. Without it, the report result dictionary would receive two identical keys.
            Add(resources, "checkBoxDeleteOlder.Text", "ExportsDeleteOlderEnabled", exportsSubTipConcat);
            Add(resources, "checkBoxDeleteBigger.Text", "ExportsLimitSizeEnabled", exportsSubTipConcat);
            Add(resources, "checkBoxViewOtherUsersExports.Text", "ExportsViewOtherUsers");
            Add(resources, "groupBoxAutoExports.Text", "ExportAutomaticEnabled", exportsSubTipConcat);
            Add(resources, "labelAviCodec.Text", "ExportsAviCodec");

            // The form title becomes the row prefix of every export rule, for example "<title> - 0
            // - <name caption>".
            _exportRulesRename = Add(exportRuleResources, "$this.Text", "AutoExportRuleForm");
#pragma warning disable 612
            // ExportRuleEventId resolves its item through ItemMapper, which reads the kind Guid
            // from the same rule's ExportRuleEventKind entry.
            var mappings = new List<Mapping>
                           {
                               new Mapping(exportRuleResources.GetString("labelName.Text"), "ExportRuleName"),
                               new Mapping(exportRuleResources.GetString("labelItem.Text"), "ExportRuleEventId", new ItemMapper("ExportRuleEventKind").MapName),
                               new Mapping(exportRuleResources.GetString("labelItemType.Text"), "ExportRuleEventKind", (dictionary, index, propValue) =>
                                                                                                                {
                                                                                                                    // The raw value is the fallback. A non-Guid string,
                                                                                                                    // or a Guid missing from SelectableItemsNames, makes
                                                                                                                    // the lookup throw, and the empty catch keeps the
                                                                                                                    // original text.
                                                                                                                    var kindId = propValue;
                                                                                                                    try
                                                                                                                    {
                                                                                                                        kindId = AutoExportRuleForm.SelectableItemsNames[new Guid(propValue)];
                                                                                                                    }
                                                                                                                    catch
                                                                                                                    {
                                                                                                                    }
                                                                                                                    return kindId;
                                                                                                                }),
                               new Mapping(exportRuleResources.GetString("labelEventType.Text"), "ExportRuleEventType"),
                               new Mapping(exportRuleResources.GetString("labelCamera.Text"), "ExportRuleCameraId", CameraMapper),
                               new Mapping(exportRuleResources.GetString("labelDuration.Text"), "ExportRuleDurationS"),
                               new Mapping(exportRuleResources.GetString("labelExportType.Text"), "ExportRuleExportType"),
                               new Mapping(exportRuleResources.GetString("label1.Text"), "ExportMultipleEventsConfig", (dictionary, index, propValue) =>
                                   {
                                       var result = propValue;
                                       try
                                       {
                                          // Parses the stored enum name and swaps it for its
                                          // display text. An unknown name or missing entry throws
                                          // and leaves the raw value.
                                          result =  AutoExportRuleForm.MultipleEventsTypes[(ExportMultipleEventsConfigTypes)Enum.Parse(typeof(ExportMultipleEventsConfigTypes), propValue)];
                                       }
                                       catch
                                       {
                                       }
                                       return result;
                                   })
                           };

            // The row count comes from ExportRulesCount. That key contains "ExportRule", so the
            // flat pass never emits it.
            _multipleNodesConfig.Add(new MultipleNodesConfiguration("ExportRulesCount",
                                                                    (dictionary, index) => _exportRulesRename,
                                                                    mappings));
#pragma warning restore
        }

        private void InitVideoUploadControlNames()
        {
            var resources = new ComponentResourceManager(typeof(UpstreamUserControl));

            // The captions returned here double as report keys for the two single properties below
            // and as the row prefix of each channel.
            _videoPushRename = Add(resources, "checkBoxEnableVideoUpStream.Text", "VideoUploadEnbled");
            _videoPushCntName = Add(resources, "labelNumberCameras.Text", "VideoUploadCameraCount");

            // Both raw keys contain "VideoUpload", so the flat pass skips them. This table emits
            // them again under their captions before the channel rows.
            var singledProperties = new Dictionary<string,string>()
                                    {
                                        {_videoPushRename, "VideoUploadEnbled"},
                                        {_videoPushCntName, "VideoUploadCameraCount"}
                                    };

            // The first column has an empty key, so its value is whatever the indexed lookup of an
            // empty base name yields. If that lookup throws, the cell is skipped.
            var mappings = new List<Mapping>
                           {
                               new Mapping(resources.GetString("ColumnChannelIndex.HeaderText"), string.Empty),
                               new Mapping(resources.GetString("Port.HeaderText"), "VideoUploadPort"),
                               new Mapping(resources.GetString("MacAddress.HeaderText"), "VideoUploadMac"),
                               new Mapping(resources.GetString("ColumnUsername.HeaderText"), "VideoUploadUsername"),
                               new Mapping(resources.GetString("ColumnCameraName.HeaderText"), "VideoUploadCameraId", CameraMapper)
                           };
            // A channel is reported only if UpstreamParams.InitFromSettings accepts its index
            // without throwing. Any exception excludes the whole channel row set for that index.
            _multipleNodesConfig.Add(new MultipleNodesConfiguration("VideoUploadCameraCount",
                                                                    (dictionary, index) => _videoPushRename,
                                                                    mappings)
                                     {
                                         SinglePropMapping = singledProperties,
                                         CheckValidity = (properties, index) =>
                                         {
                                             var result = false;
                                             try
                                             {
                                                 var parms = new UpstreamParams();
                                                 parms.InitFromSettings(properties, index);
                                                 result = true;
                                             }
                                             catch (Exception)
                                             {
                                             }
                                             return result;
                                         }
                                     });
        }

        private void InitMobileControlNames()
        {
            var resources = new ComponentResourceManager(typeof(MobileUserControl));

            Add(resources, "labelDescription.Text", "Description");
            Add(resources, "labelServerAddress.Text", "ServerIdName");
            // Two raw keys share this one caption. If both are present in the same item, the
            // second result.Add in the flat pass throws.
            Add(resources, "labelServerAddress.Text", "ServerAddress");
            Add(resources, "labelServerPort.Text", "ServerPort");
            Add(resources, "labelConnectionType.Text", "ConnectionTypes");
            Add(resources, "labelWatchDogTimeout.Text", "WatchDogTimeOut");
            Add(resources, "labelUserLoginMethod.Text", "UserTypes");
            Add(resources, "checkBoxAllCamerasView.Text", "AllCamerasView");
            Add(resources, "checkBoxOutputsAndEvents.Text", "OutputsAndEvents");
            Add(resources, "checkBoxKeyFramesOnly.Text", "KeyFramesOnly");
            Add(resources, "cbFullSizeImages.Text", "FullSizeImages");
            // Uses the shared definition constant as the raw key, not a literal, so it matches the
            // property name the server stores.
            Add(resources, "cbUpnpDiscoverability.Text", Definitions.UpnpDiscoverabilityEnabled);
            Add(resources, "checkBoxDirectStreaming.Text", "RawStreaming");
            // The three radio captions are stored under enum names, not property keys. Only
            // ProcessRawStreaming reads them back, to describe the direct streaming mode.
            Add(resources, "rdBtnDoNotEnforceDirectStreaming.Text", DirectStreamingStates.DoNotEnforced.ToString());
            Add(resources, "rdBtnEnforceDirectStreamingIfPossible.Text", DirectStreamingStates.Suggested.ToString());
            Add(resources, "rdBtnEnforceDirectStreaming.Text", DirectStreamingStates.Enforced.ToString());

            Add(resources, "labelLoggingFilePath.Text", "LoggingFilePath");
            Add(resources, "labelLoggingDaysToKeep.Text", "LoggingDaysToKeep");
            Add(resources, "labelLoggingWarningCpu.Text", "LoggingWarningCpuLvl");
            Add(resources, "labelLoggingWarningRsBand.Text", "LoggingWarningRsBand");

            // "MeltaLio Web Client" is inserted into the {0} placeholder of the localized text.
            _nameConvertor.Add("WebClient", string.Format(Properties.Resources.MobileUserControl_EnableMeltaLioWebClient, "MeltaLio Web Client"));
            _nameConvertor.Add("LoggingEnabled", Properties.Resources.MobileUserControl_Logging);

            // This caption becomes the first report key, holding the server name passed to
            // GetConfigurationReportProperties.
            _nameKey = resources.GetString("labelName.Text");
        }

        #endregion

        #region few more mappers

        /// <summary>
        /// Matches the Mapping mapper signature; properties and index are ignored. It turns a
        /// camera Guid string into the camera's configured name.
        /// </summary>
        private string CameraMapper(Dictionary<string, string> properties, int index, string cameraId)
        {
            var originalCameraId = cameraId;
            // The "no camera identified" text is the result unless the lookup below fully
            // succeeds. A bad Guid, a failing GetItem or a null item all leave it in place.
            cameraId = Properties.Resources.UpstreamUserControl_GetDefaultCellValue_NoCameraIdentified;

            try
            {
                cameraId = Configuration.Instance.GetItem(new Guid(originalCameraId), Kind.Camera).Name;
            }
            catch (Exception)
            {
            }
            return cameraId;
        }

        /// <summary>
        /// Registers valueKey to resource text plus the optional suffix. A null suffix adds nothing
        /// to the string. The resource text is returned even when nothing is registered, because a
        /// blank key or blank text skips registration. A repeated valueKey makes Dictionary.Add
        /// throw, which would abort construction of the singleton.
        /// </summary>
        private string Add(ComponentResourceManager resources, string resourceString, string valueKey,string valueValueExt = null)
        {
            var valueValue = resources.GetString(resourceString);
            if (!string.IsNullOrWhiteSpace(valueKey) && !string.IsNullOrWhiteSpace(valueValue))
                _nameConvertor.Add(valueKey, valueValue + valueValueExt);
            return valueValue;
        }

        #endregion

        #region removed and replaced
        /// <summary>
        /// Only the keys matter; _removedItems is used as a set. RawStreaming is dropped here but
        /// re-added by ProcessRawStreaming. ExportsActionNoDiskSpace is dropped even though it has
        /// a caption, because the removal check runs before renaming.
        /// </summary>
        private void InitRemovedItems()
        {
            _removedItems.Add("ServerId", "ServerId");
            _removedItems.Add("SystemInfoUserName", "SystemInfoUserName");
            _removedItems.Add("SystemInfoPassword", "SystemInfoPassword");
            _removedItems.Add("ExportsActionNoDiskSpace", "ExportsActionNoDiskSpace");
            _removedItems.Add("RawStreaming", "RawStreaming");
            _removedItems.Add("TranscodeStreaming", "TranscodeStreaming");
            _removedItems.Add("SuggestStreamingType", "SuggestStreamingType");
            _removedItems.Add("LoggingWarningMuBand", "LoggingWarningMuBand");
        }

        /// <summary>
        /// Each entry rewrites a raw value before it is reported. The key is still renamed
        /// afterwards through _nameConvertor.
        /// </summary>
        private void InitReplacedItems()
        {
            _replacedItems.Add("Description", DescriptionReplacer);
            _replacedItems.Add("ConnectionTypes", ConnectionTypeReplacer);
            _replacedItems.Add("UserTypes", UserTypeReplacer);
        }

        #endregion

        #region replacers

        private string DescriptionReplacer(string value)
        {
            // Hands the value and the default "put description here" text to
            // UserControlHelper.GetItemValue, and reports whatever that returns.
            return UserControlHelper.GetItemValue(value, Properties.Resources.MobileUserControl_InitDefaultValues_PutMobileServerDescriptionHere);
        }

        private string UserTypeReplacer(string value)
        {
            var replacedValue = value;
            try
            {
                // Parses the value as an unsigned number, expands it to login types and joins them
                // into text. A non-numeric value throws and the raw value is reported.
                var userTypes = MobileUserControl.GetUserLoginTypes(Convert.ToUInt32(value));
                replacedValue = MobileUserControl.GetUserLoginTypesString(userTypes);
            }
            catch (Exception)
            {
            }
            return replacedValue;
        }

        private string ConnectionTypeReplacer(string value)
        {
            try
            {
                // Same pattern as UserTypeReplacer, but the number is cast to ConnectionType
                // first. On any failure, the incoming value is returned unchanged.
                var userTypes = AccessUserControl.GetUserConnectionTypes((ConnectionType)Convert.ToUInt32(value));
                value = AccessUserControl.GetUserConnectionTypesString(userTypes);
            }
            catch (Exception)
            {
            }
            return value;
        }

        #endregion

        #region SinglePropMapping

        /// <summary>
        /// Adds one repeated group to the report. Single properties go first, then for each index
        /// below the count, one cell per mapping. An exception in the single properties or the
        /// count aborts the rest of this group silently, while cells already added stay.
        /// </summary>
        private void ProcessMultipleNodesNodes(Dictionary<string, string> from, Dictionary<string, string> to, MultipleNodesConfiguration multiNodesConfig)
        {
            try
            {
                foreach (var singleName in multiNodesConfig.SinglePropMapping)
                {
                    // Copies the raw value under its caption. A missing raw key throws and ends
                    // this group.
                    to.Add(singleName.Key, from[singleName.Value]);
                }
                // Example: an ExportRulesCount of "2" yields indices 0 and 1. A non-numeric or
                // missing count throws and no rows are added.
                var count = Convert.ToInt32(from[multiNodesConfig.PropCountName]);
                for (var i = 0; i < count; i++)
                {
                    // A null CheckValidity means every index is reported.
                    if ((multiNodesConfig.CheckValidity == null) || (multiNodesConfig.CheckValidity(from, i)))
                    {
                        // The prefix is computed once per index and shared by all of that index's
                        // cells.
                        var singleName = multiNodesConfig.NameFunc(from, i);
                        for (var j = 0; j < multiNodesConfig.Mappings.Count; j++)
                        {
                            try
                            {
                                var mapping = multiNodesConfig.Mappings[j];
                                var key = new StringBuilder();
                                key.Append(singleName).Append(" - ");
                                // Indexed groups put the index between prefix and caption, so rows
                                // keep unique keys even with the same prefix. Example: "<prefix> -
                                // 1 - <caption>".
                                if (multiNodesConfig.Indexed)
                                {
                                    key.Append(i).Append(" - ");
                                }
                                key.Append(multiNodesConfig.Mappings[j].ReadableName);
                                // The raw key is the mapping's base name combined with the index
                                // by DictionaryHelper. A missing entry throws and only this cell
                                // is skipped.
                                var value = from[DictionaryHelper.GetParamPerIndexedValue(mapping.Key, i)];
                                try
                                {
                                    // A mapper failure is swallowed separately, so the cell is
                                    // still added with the unmapped raw value.
                                    if (mapping.Mapper != null)
                                    {
                                        value = mapping.Mapper(from, i, value);
                                    }
                                }
                                catch (Exception)
                                { }
                                // A duplicate report key throws here and only this cell is lost.
                                to.Add(key.ToString(), value);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Entry point. The result starts with the server name under _nameKey, then gets the flat
        /// pass, direct streaming, and each repeated group in the order they were configured. The
        /// input dictionary is only read.
        /// </summary>
        public Dictionary<string, string> GetConfigurationReportProperties(Dictionary<string, string> itemProperties, string name)
        {
            var result = new Dictionary<string, string>();
            result[_nameKey] = name;

            foreach (var property in itemProperties)
            {
                var key = property.Key;
                var value = property.Value;
                var isPartial = false;
                // A substring match, so for example every key containing "ExportRule" is skipped.
                // That includes ExportRulesCount, not just per-rule entries.
                foreach (var partialKey in _partialKeys)
                {
                    if (key.Contains(partialKey))
                    {
                        isPartial = true;
                        break;
                    }
                }
                // Grouped and removed keys are left to the later passes or not reported at all.
                if (isPartial || _removedItems.ContainsKey(key))
                    continue;

                // The value is formatted before the key is renamed, because _replacedItems is
                // keyed by the raw property name.
                if (_replacedItems.ContainsKey(key))
                {
                    value = _replacedItems[key](value);
                }
                // Keys without a caption keep their raw name in the report.
                if (_nameConvertor.ContainsKey(key))
                {
                    key = _nameConvertor[key];
                }
                // Unlike the group passes, this Add is not wrapped in a try. A caption collision,
                // or a key equal to the name caption, throws out of the whole method.
                result.Add(key, value);
            }

            // Runs after the flat pass, which skipped RawStreaming as a removed item.
            ProcessRawStreaming(itemProperties, result);

            // Groups are processed in the order the Init methods added them: video upload,
            // exports, limitations.
            foreach (var multiNodesConfig in _multipleNodesConfig)
            {
                ProcessMultipleNodesNodes(itemProperties, result, multiNodesConfig);
            }
            return result;
        }

        /// <summary>
        /// Reports RawStreaming under its caption. When the value is true, the direct streaming
        /// mode caption is appended. Any exception, such as a missing radio caption in
        /// _nameConvertor, means nothing is added.
        /// </summary>
        private void ProcessRawStreaming(Dictionary<string, string> itemProperties, Dictionary<string, string> result)
        {
            try
            {
                if (!itemProperties.ContainsKey("RawStreaming"))
                    return;

                var value = itemProperties["RawStreaming"];
                bool rawStreaming;
                // A false or unparsable value is reported as is, without a mode.
                if (bool.TryParse(value, out rawStreaming) && rawStreaming)
                {
                    // The mode starts as Suggested. The two checks below can only move it away
                    // from that.
                    var stateValue = _nameConvertor[DirectStreamingStates.Suggested.ToString()];
                    var checker = new PropertyChecker(itemProperties);
                    // A false SuggestStreamingType switches the mode to DoNotEnforced.
                    checker.Check("SuggestStreamingType", new PropertyChecker.OnBool(tempValue =>
                    {
                        stateValue = tempValue ? stateValue : _nameConvertor[DirectStreamingStates.DoNotEnforced.ToString()];
                        return tempValue;
                    }), null);
                    // Checked second, so a false TranscodeStreaming wins. Example: Suggest false
                    // and Transcode false gives Enforced; Suggest true and Transcode true keeps
                    // Suggested.
                    checker.Check("TranscodeStreaming", new PropertyChecker.OnBool(tempValue =>
                    {
                        stateValue = tempValue ? stateValue : _nameConvertor[DirectStreamingStates.Enforced.ToString()];
                        return tempValue;
                    }), null);
                    // Example result: "True (<suggested caption>)".
                    value = string.Format("{0} ({1})", value, stateValue);
                }

                // Falls back to the raw name when the direct streaming check box had no caption.
                var readableName = _nameConvertor.ContainsKey("RawStreaming") ? _nameConvertor["RawStreaming"] : "RawStreaming";
                result.Add(readableName, value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Member names serve as _nameConvertor keys for the three radio button captions.
        /// </summary>
        private enum DirectStreamingStates
        {
            Enforced,
            Suggested,
            DoNotEnforced
        }

        /// <summary>
        /// Created during static initialization. Instance field initializers run before the
        /// constructor body, so the collections below already exist when the Init methods run.
        /// </summary>
        public static ConfigurationReport Instance = new ConfigurationReport();
        /// <summary>
        /// Maps raw property keys, and the three enum names, to UI captions. It is filled only
        /// during construction.
        /// </summary>
        private readonly Dictionary<string, string> _nameConvertor = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _removedItems = new Dictionary<string, string>();
        /// <summary>
        /// Maps a raw property key to a function that rewrites its value for display.
        /// </summary>
        private readonly Dictionary<string, NameRetriever> _replacedItems = new Dictionary<string, NameRetriever>();
        /// <summary>
        /// These defaults apply only until the Init methods overwrite them with resource text.
        /// _limitaionsRename, however, is read at its default value before being reassigned.
        /// </summary>
        private string _nameKey = "Server name:";
        private string _videoPushRename = "Video Push";
        private string _videoPushCntName = "Number of channels";
        private string _exportRulesRename = "Export rule";
        private string _limitaionsRename = "Limitations";
        /// <summary>
        /// Substrings marking keys that belong to a repeated group. They are filled in the
        /// constructor.
        /// </summary>
        private readonly List<string> _partialKeys = new List<string>();

        private const string VideoPushRoot = "VideoUpload";
        private const string LimitationsLevelRoot = "LimitationsLevel";
        private const string ExportRuleRoot = "ExportRule";

        /// <summary>
        /// One entry per repeated group, processed in insertion order after the flat pass.
        /// </summary>
        private readonly List<MultipleNodesConfiguration> _multipleNodesConfig = new List<MultipleNodesConfiguration>();

        #region nested declarations

        /// <summary>
        /// Signature of the value formatters stored in _replacedItems.
        /// </summary>
        private delegate string NameRetriever(string value);

        /// <summary>
        /// A mapper that resolves an indexed item id against an item kind stored in a sibling
        /// property of the same index.
        /// </summary>
        private class ItemMapper
        {
            private readonly string _itemKindName;

            public ItemMapper(string itemKindName)
            {
                _itemKindName = itemKindName;
            }

            /// <summary>
            /// Uses no try block. A missing kind key, a malformed Guid or a missing item throws to
            /// the caller, which keeps the raw value.
            /// </summary>
            public string MapName(Dictionary<string, string> properties, int index, string itemValue)
            {
                // Example: with kind name "ExportRuleEventKind" and index 2, it reads that rule's
                // kind entry, not the unindexed key.
                var itemKindNameKey = DictionaryHelper.GetParamPerIndexedValue(_itemKindName, index);
                var itemKind = new Guid(properties[itemKindNameKey]);
                var itemId = new Guid(itemValue);
                var item = Configuration.Instance.GetItem(itemId, itemKind);
                return item.Name;
            }
        }

        #endregion
    }

    /// <summary>
    /// Describes one repeated group: the raw key holding its row count, a row prefix function,
    /// per-column mappings, optional single properties and an optional per-index filter.
    /// </summary>
    internal class MultipleNodesConfiguration
    {
        private readonly Func<Dictionary<string, string>, int, string> _nameFunc;

        private readonly string _countName;

        private readonly List<Mapping> _propMappings;

        /// <summary>
        /// Defaults to an empty table, so a group without single properties copies nothing.
        /// </summary>
        private Dictionary<string, string> _singleNames = new Dictionary<string, string>();

        /// <summary>
        /// Defaults to true, putting the index into every row key. It is cleared only for
        /// limitation levels, whose rows are told apart by name.
        /// </summary>
        private bool _indexed = true;

        /// <summary>
        /// The count key is required for every group. Single properties, Indexed and CheckValidity
        /// are set afterwards through object initializers.
        /// </summary>
        public MultipleNodesConfiguration(string propCountName, Func<Dictionary<string, string>, int, string> nameFunc, List<Mapping> propMappings)
        {
            CheckValidity = null;
            _nameFunc = nameFunc;
            _propMappings = propMappings;
            _countName = propCountName;
        }

        public Func<Dictionary<string, string>, int, string> NameFunc
        {
            get
            {
                return _nameFunc;
            }
        }

        public string PropCountName
        {
            get
            {
                return _countName;
            }
        }

        public List<Mapping> Mappings
        {
            get
            {
                return _propMappings;
            }
        }

        /// <summary>
        /// Maps report caption to raw key. It is copied before the rows, and one missing raw key
        /// ends the whole group.
        /// </summary>
        public Dictionary<string, string> SinglePropMapping
        {
            get
            {
                return _singleNames;
            }
            set
            {
                _singleNames = value;
            }
        }

        /// <summary>
        /// When false, rows are told apart only by the prefix NameFunc returns, so prefixes must be
        /// unique per index.
        /// </summary>
        public bool Indexed
        {
            get
            {
                return _indexed;
            }
            set
            {
                _indexed = value;
            }
        }

        /// <summary>
        /// Receives the raw properties and the index. Returning false omits that index; null
        /// includes every index.
        /// </summary>
        public Func<Dictionary<string, string>, int, bool> CheckValidity { get; set; }
    }

    /// <summary>
    /// One column of a repeated group: its report caption, the base raw key that gets indexed, and
    /// an optional value transform.
    /// </summary>
    internal class Mapping
    {
        public string ReadableName { get; private set; }
        public string Key { get; private set; }
        /// <summary>
        /// Called with the raw properties, the index and the raw value, and returns the display
        /// value. When null, the raw value is reported.
        /// </summary>
        public Func<Dictionary<string, string>, int, string, string> Mapper { get; private set; }

        public Mapping(string readableName, string key, Func<Dictionary<string, string>, int, string, string> mapper = null)
        {
            ReadableName = readableName;
            Key = key;
            Mapper = mapper;
        }
    }
}
