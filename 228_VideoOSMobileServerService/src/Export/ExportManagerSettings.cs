/*
 * Holds the export feature's settings. The constructor sets defaults: enabled, timestamps on, a
 * 2000 MB size limit, stop on full disk, and all three export types off. InitFromConfigSettings
 * then overwrites them from a string dictionary and the internal configuration, and
 * ExportTypeEnabled answers per export type. Callers that need an independent snapshot use CloneT,
 * which copies only shallowly.
 */
namespace VideoOS.Mobile.Server.Service.Export
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using VideoOS.Mobile.Portable;
    using VideoOS.Mobile.Portable.VideoChannel.Params;
    using VideoOS.Mobile.Server.Service.Configuration;

    internal class ExportManagerSettings : ICloneable
    {
        public bool Enabled { get; private set; }
        public bool IncludeTimestamps { get; private set; }
        public string FolderPath { get; set; }
        public VideoOS.Mobile.Management.ExportActionNoDiskSpace NoDiskSpaceAction { get; private set; }
        public bool LimitSize { get; private set; }
        public int LimitSizeMBytes { get; private set; }
        public bool ExportInitialized { get; private set; }
        public bool ViewOtherUsersExports { get; private set; }
        public int AviExportFrameRate { get; private set; }
        public int AviExportBitrate { get; private set; }
        public List<string> DoNotOfferCodecs { get; private set; }
        public bool AviExportEnabled { get; private set; }
        public bool DbExportEnabled { get; private set; }
        public bool MkvExportEnabled { get; private set; }

        public ExportManagerSettings()
        {
            Enabled = true;
            IncludeTimestamps = true;
            // The configured exports location is used when it has any non-whitespace text;
            // otherwise an "Exports" folder under the mobile server's common application data path
            // is used.
            FolderPath = !string.IsNullOrWhiteSpace(InternalConfig.Config.ExportSettings.Location.ExportsLocation) ? 
                InternalConfig.Config.ExportSettings.Location.ExportsLocation : 
                Utilities.DirectoryHelper.BuildCommonAppDataPathMobileServer("Exports");

            NoDiskSpaceAction = Management.ExportActionNoDiskSpace.Stop;
            LimitSize = true;
            LimitSizeMBytes = 2000;

            ViewOtherUsersExports = false;
            AviExportFrameRate = 0;
            DoNotOfferCodecs = new List<string>();
            AviExportEnabled = false;
            DbExportEnabled = false;
            MkvExportEnabled = false;
        }

        /// <summary>
        /// ExportInitialized becomes true even when settings is null or a read fails, so a missing
        /// or malformed key leaves every later property at its previous value without stopping
        /// initialization.
        /// </summary>
        public void InitFromConfigSettings(Dictionary<string, string> settings, InternalConfig internalConfig)
        {
            try
            {
                if (settings != null)
                {
                    // Only the exact text "True" enables a flag, so "true" or "1" read as false.
                    Enabled = settings["ExportsEnabled"] == "True";
                    IncludeTimestamps = settings["ExportsIncludeTimestamps"] == "True";
                    LimitSize = settings["ExportsLimitSizeEnabled"] == "True";
                    LimitSizeMBytes = Convert.ToInt32(settings["ExportsLimitSizeMbValue"]);

                    ViewOtherUsersExports = settings["ExportsViewOtherUsers"] == "True";
                    // Only the first space-separated token is parsed, so "800 x" gives 800; a
                    // non-numeric token throws and is logged by the catch below.
                    AviExportBitrate = Convert.ToInt32(settings["ExportsAviBitrate"].Split(' ').First());
                    // Frame rate and codec list come from internalConfig, not from the dictionary,
                    // and are skipped if any earlier key is missing.
                    InitAviExportSettings(internalConfig);

                    // If export type settings don't exist for backward compatibilty,
                    // we assume the export type is enabled
                    AviExportEnabled = !settings.ContainsKey("ExportsEnableAvi") || settings["ExportsEnableAvi"] == "True";
                    DbExportEnabled = !settings.ContainsKey("ExportsEnableDb") || settings["ExportsEnableDb"] == "True";
                    MkvExportEnabled = !settings.ContainsKey("ExportsEnableMkv") || settings["ExportsEnableMkv"] == "True";
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "ExportManagerSettings.InitFromConfigSettings");
            }
            ExportInitialized = true;
        }

        private void InitAviExportSettings(InternalConfig internalConfig)
        {
            AviExportFrameRate = internalConfig.ExportSettings.AviExport.FrameRateFps;
            // The list from the configuration is held by reference, so changes made through either
            // side are visible in both.
            DoNotOfferCodecs = internalConfig.ExportSettings.AviExport.DoNotOfferCodecs;
        }

        /// <summary>
        /// Export types other than Avi, Db and Mkv are always reported as disabled.
        /// </summary>
        public bool ExportTypeEnabled(ExportType exportType)
        {
            switch (exportType)
            {
                case ExportType.Avi:
                    return AviExportEnabled;
                case ExportType.Db:
                    return DbExportEnabled;
                case ExportType.Mkv:
                    return MkvExportEnabled;
                default:
                    return false;         
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone and the original share the
            // same DoNotOfferCodecs list.
            return MemberwiseClone();
        }

        public ExportManagerSettings CloneT()
        {
            return (ExportManagerSettings)Clone();
        }
    }
}
