/*
 * Turns the key/value option list sent by the management server into a set of boolean feature
 * flags. The constructor first gives every flag its default, then walks the list once. A
 * recognised key can only move its flag away from that default: flags that start false become true
 * only on true or yes, and flags that start true become false only on false or no. Keys and values
 * are compared case-insensitively through invariant lower-casing, and unknown keys and incomplete
 * entries are ignored. Flags with an internal setter can still be changed by other code in the
 * same assembly after construction.
 */
using System.Globalization;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Class for ServerOptions on the Management Server
    /// </summary>
    public sealed class ServerOptions
    {
        /// <summary>
        /// Bookmark, default false
        /// </summary>
        public bool Bookmark { get; private set; }

        /// <summary>
        /// Export overlay, default false
        /// </summary>
        public bool ExportOverlay { get; private set; }

        /// <summary>
        /// Client profile, default false
        /// </summary>
        public bool ClientProfile { get; private set; }

        /// <summary>
        /// Minimum visible panels, default false
        /// </summary>
        public bool MinimumVisiblePanels { get; private set; }

        /// <summary>
        /// Create default view, default false
        /// </summary>
        public bool CreateDefaultView { get; private set; }

        /// <summary>
        /// Export to database, default true
        /// </summary>
        public bool DatabaseExportEnabled { get; internal set; }

        /// <summary>
        /// Export to still images, default true
        /// </summary>
        public bool StillImageExportEnabled { get; internal set; }

        /// <summary>
        /// Evidence Lock, default false
        /// </summary>
        public bool EvidenceLock { get; internal set; }

        /// <summary>
        /// Log Audit User Access Logging, default true
        /// </summary>
        public bool LogAuditUserAccessLogging { get; internal set; }

        /// <summary>
        /// System Monitor, default true
        /// </summary>
        public bool SystemMonitor { get; internal set; }

        /// <summary>
        /// Extended Ptz, default false
        /// </summary>
        public bool ExtendedPtz { get; private set; }

        /// <summary>
        /// Extended Ptz Info, default false
        /// </summary>
        public bool ExtendedPtzInfo { get; internal set; }

        /// <summary>
        /// Smart map, default false
        /// </summary>
        public bool SmartMap { get; private set; }

        /// <summary>
        /// Smart map other providers, default false
        /// </summary>
        public bool SmartMapOtherProviders { get; private set; }

        /// <summary>
        /// Defaults to false and becomes true only when the key privacymaskused has the value true
        /// or yes.
        /// </summary>
        public bool PrivacyMaskUsed { get; private set; }

        /// <summary>
        /// Adaptive streaming, default false
        /// </summary>
        public bool AdaptiveStreaming { get; private set; }

        /// <summary>
        /// MultistreamRecording, default false
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1720:Identifier contains type name", Justification = "Changed What to AdaptiveStreaming, but CWG still want the option. Possibly clean up in CWG 6.0a in connection withh the general option rework")]
        public bool MultistreamRecording { get; private set; }

        /// <summary>
        /// SaveSearches, default false
        /// </summary>
        public bool SaveSearches { get; private set; }

        /// <summary>
        /// SearchCategories, default false
        /// </summary>
        public bool SearchCategories { get; private set; }

        /// <summary>
        /// MultipleSimultaneousSearches, default true
        /// </summary>
        public bool MultipleSimultaneousSearches { get; private set; }

        /// <summary>
        /// IntegrationRegistrations, default false
        /// </summary>
        public bool IntegrationRegistrations { get; private set; }

        /// <summary>
        /// SmartWall, default false
        /// </summary>
        public bool SmartWall { get; private set; }

        /// <summary>
        /// Collect telemetry data, default false
        /// </summary>
        public bool CollectTelemetryData { get; private set; }

        /// <summary>
        /// Temporary option for disabling MKV exports
        /// </summary>
        public bool MkvExportDisabled { get; internal set; }

        /// <summary>
        /// Internal, so only code in this assembly can create an instance. A null array is accepted
        /// and leaves every flag at its default.
        /// </summary>
        internal ServerOptions(IServerOption[] serverOptions)
        {
            // Defaults are set first so that every flag has a defined value even when the list is
            // null, empty or contains no matching key.
            Bookmark = false;
            ExportOverlay = false;
            ClientProfile = false;
            MinimumVisiblePanels = false;
            CreateDefaultView = false;
            // Unlike most flags, DatabaseExportEnabled and StillImageExportEnabled start true. The
            // loop below can only turn them off, and only with false or no.
            DatabaseExportEnabled = true;
            StillImageExportEnabled = true;
            // Despite its negative name, this flag follows the usual pattern: default false, set
            // to true only by true or yes.
            MkvExportDisabled = false;
            EvidenceLock = false;
            LogAuditUserAccessLogging = true;
            // LogAuditUserAccessLogging and SystemMonitor also start true and can only be switched
            // off.
            SystemMonitor = true;
            ExtendedPtz = false;
            ExtendedPtzInfo = false;
            SmartMap = false;
            SmartMapOtherProviders = false;
            PrivacyMaskUsed = false;
            AdaptiveStreaming = false;
            MultistreamRecording = false;
            SaveSearches = false;
            SearchCategories = false;
            // MultipleSimultaneousSearches is the last flag that starts true; its case below
            // checks for false or no.
            MultipleSimultaneousSearches = true;
            IntegrationRegistrations = false;
            SmartWall = false;
            CollectTelemetryData = false;

            // A null array skips parsing entirely and leaves every default in place.
            if (serverOptions != null)
            {
                // Entries are applied in order. Each case only moves a flag away from its default
                // and never back, so the first matching entry that flips a flag wins. For example,
                // bookmark=true followed by bookmark=false leaves Bookmark true.
                foreach(IServerOption s in serverOptions)
                {
                    // Entries that are null, or that have a null key or a null value, are skipped
                    // without error.
                    if (s != null && s.Key != null && s.Value != null)
                    {
                        // Keys are lower-cased with the invariant culture, so matching ignores
                        // case and the current culture; for example, SmartMap and SMARTMAP both
                        // reach the smartmap case. A key without a case is ignored.
                        switch (s.Key.ToLower(CultureInfo.InvariantCulture))
                        {
                            case "evidencelock":
                                // Values are lower-cased the same way and must equal true or yes
                                // exactly. There is no trimming or other parsing, so values such
                                // as 1, on or a padded " true" leave the flag false.
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    EvidenceLock = true;
                                break;
                            case "bookmark":
                                // Example: a value of YES lower-cases to yes and sets Bookmark to
                                // true, while a value of Y leaves it false.
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    Bookmark = true;
                                break;
                            case "exportoverlay":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    ExportOverlay = true;
				                break;
                            case "clientprofile":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    ClientProfile = true;
                                break;
                            case "minimumvisiblepanels":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    MinimumVisiblePanels = true;
                                break;
                            case "createdefaultview":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    CreateDefaultView = true;
                                break;
                            case "databaseexportenabled":
                                // The flags that start true use the opposite test: only false or
                                // no changes them, and any other value, including 0, leaves them
                                // true.
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("false") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("no"))
                                    DatabaseExportEnabled = false;
                                break;
                            case "stillimageexportenabled":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("false") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("no"))
                                    StillImageExportEnabled = false;
                                break;
                            case "mkvexportdisabled":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    MkvExportDisabled = true;
                                break;
                            case "logaudituseraccesslogging":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("false") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("no"))
                                    LogAuditUserAccessLogging = false;
                                break;
                            case "systemmonitor":
                                // Example: an entry with key SystemMonitor and value No
                                // lower-cases to systemmonitor and no, so SystemMonitor becomes
                                // false.
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("false") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("no"))
                                    SystemMonitor = false;
                                break;
                            // extendedptz and extendedptzinfo are separate keys that set separate
                            // flags; setting one leaves the other at false unless its own key is
                            // present too.
                            case "extendedptz":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    ExtendedPtz = true;
                                break;
                            case "extendedptzinfo":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    ExtendedPtzInfo = true;
                                break;
                            // smartmap and smartmapotherproviders are likewise independent, so
                            // enabling smart map does not enable other providers.
                            case "smartmap":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    SmartMap = true;
                                break;
                            case "smartmapotherproviders":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    SmartMapOtherProviders = true;
                                break;
                            case "privacymaskused":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    PrivacyMaskUsed = true;
                                break;
                            // adaptivestreaming and multistreamrecording are read independently;
                            // setting one does not change the other.
                            case "adaptivestreaming":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    AdaptiveStreaming = true;
                                break;
                            case "multistreamrecording":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    MultistreamRecording = true;
                                break;
                            case "savesearches":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    SaveSearches = true;
                                break;
                            case "searchcategories":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    SearchCategories = true;
                                break;
                            // An entry for multiplesimultaneoussearches with the value false or no
                            // is the only way this flag ends up false.
                            case "multiplesimultaneoussearches":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("false") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("no"))
                                    MultipleSimultaneousSearches = false;
                                break;
                            case "integrationregistrations":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    IntegrationRegistrations = true;
                                break;
                            case "smartwall":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    SmartWall = true;
                                break;
                            // As with the other cases, any value other than true or yes for
                            // collecttelemetrydata leaves CollectTelemetryData at false.
                            case "collecttelemetrydata":
                                if (s.Value.ToLower(CultureInfo.InvariantCulture).Equals("true") || s.Value.ToLower(CultureInfo.InvariantCulture).Equals("yes"))
                                    CollectTelemetryData = true;
                                break;
                        }
                    }
                }
            }
        }
    }
}
