/*
 * Shared identifiers for the LPR plug-in: message and command ids, item kind and plug-in Guids,
 * search target names, security names, and a country-code table with its reverse. The type holds
 * only constants and static members. The static constructor fills the reverse table from the
 * forward one once, when the type first initialises. Field initialisers run before that
 * constructor body, so both dictionaries exist by the time the loop runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPR.Plugin
{
    public static class Constants
    {
        /// <summary>
        /// Command and request ids under the "LPR." prefix; the indications below report the
        /// outcome of the matching list and plate operations.
        /// </summary>
        public const string AddLicensePlateListId = "LPR.AddLicensePlateListCommand";
        public const string RenameLicensePlateListId = "LPR.RenameLicensePlateListCommand";
        public const string DeleteLicensePlateListId = "LPR.DeleteLicensePlateListCommand";
        public const string AddLicensePlatesId = "LPR.AddLicensePlatesCommand";
        public const string DeleteLicensePlatesId = "LPR.DeleteLicensePlatesCommand";
        public const string GetLicensePlatesId = "LPR.GetLicensePlatesCommand";
        public const string LookupLicensePlateId = "LPR.LookupLicensePlateRequest";
        public const string LookupLicensePlatesId = "LPR.LookupLicensePlatesRequest";

        public const string AddLicensePlateListIndication = "LPR.LicensePlateListAddedIndication";
        public const string RenameLicensePlateListIndication = "LPR.LicensePlateListRenamedIndication";
        public const string DeleteLicensePlateListIndication = "LPR.LicensePlateListDeletedIndication";
        public const string AddLicensePlatesIndication = "LPR.LicensePlatesAddedIndication";
        public const string DeleteLicensePlatesIndication = "LPR.LicensePlatesDeletedIndication";
        public const string ClearLicensePlatesIndication = "LPR.LicensePlatesClearedIndication";

        /// <summary>
        /// Plug-in internal message ids use the "LPRPlugin." prefix, not "LPR.".
        /// </summary>
        public const string GetLicensePlateLists = "LPRPlugin.GetLicensePlateListsRequest";
        public const string EditLicensePlateList = "LPRPlugin.EditLicensePlateListCommand";
        public const string GetVideoSources = "LPRPlugin.GetVideoSourcesRequest";

        /// <summary>
        /// Display names for the kinds of things the plug-in exposes: sources, lists and plate
        /// objects.
        /// </summary>
        public const string LPRSourceType = "LPR Source";
        public const string LPRListType = "LPR List";
        public const string LPRPlateObjectType = "LPR Plate";
        /// <summary>
        /// License ids, one for video sources and one for country modules, matching the two license
        /// lines the admin panel shows.
        /// </summary>
        internal const string CameraLicenseId =   "XPLPR-VideoSourceLicense";
        internal const string LibraryLicenseId =  "XPLPR-CountryModuleLicense";

        /// <summary>
        /// Expression-bodied properties build a new Guid on every read; the value is fixed, so
        /// equality comparisons still hold.
        /// </summary>
        /// <summary>
        /// The plug-in, its item kinds and view items, as the common library (122) names them.
        /// </summary>
        public static Guid LPRPluginDefId => Common.Constants.LprPluginDefId;
        /// <summary>
        /// These forward to the shared common constants, so both sides compare against one value.
        /// </summary>
        public static Guid LPRVideoSourceKind => Common.Constants.LprVideoSourceKind;
        public static Guid LPRServerKind => Common.Constants.LprServerKind;
        internal static Guid LPRViewItemId => Common.Constants.LPRViewItemId;
        internal static Guid LPRViewItemEventsViewItemPluginId => Common.Constants.LPRViewItemEventsViewItemPluginId;

        public static Guid LPRPluginServerId => new Guid("6f714690-e09f-4d6a-a0ca-9f913ca125e8");
        public static Guid LPRPluginClientId => new Guid("DD258552-403D-47CC-A486-D3ECCD93AF9E");
        internal static Guid PlateListKind => new Guid("FE3450D5-4FCA-4EA4-9424-A03BC1B988F2");
        public static Guid LPRWorkspaceId => new Guid("427F26E6-44F8-4670-AE19-B5BA87562038");
        internal static Guid LPRWorkspaceViewItemId => new Guid("132965D8-98A3-4B6C-89A3-2C6F7162DC0E");
        internal static Guid LPRCommunicationBackgroundPluginId => new Guid("2FFA32F3-31B4-4DE8-8752-11690E82AB60");
        internal static Guid LPRServerServiceType => new Guid("BA177CB7-5A9B-42B8-988D-CFBA91CA44E3");
        internal static Guid EventServerServiceType => new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        /// <summary>
        /// Unlike the expression-bodied Guids above, this is a field set once at type
        /// initialisation; it is not readonly, so any code in the assembly can reassign it.
        /// </summary>
        internal static Guid UnregisteredPlateId = new Guid("322B1E5F-7EE4-423E-8DF4-10E27BFD3036");        
        /// <summary>
        /// Display name paired with UnregisteredPlateId.
        /// </summary>
        internal static string UnregisteredPlateName = "Unlisted license plate";


        /// <summary>
        /// Each LPR search target has a generic counterpart below with the same suffix, for example
        /// Time to "Timestamp" and Country to "CustomTag".
        /// </summary>
        public const string LPRSearchTargetGlobal = "Global";
        public const string LPRSearchTargetSource = "Source";
        public const string LPRSearchTargetTime = "Time";
        public const string LPRSearchTargetType = "Type";
        public const string LPRSearchTargetCountry = "Country";
        public const string LPRSearchTargetList = "List";
        public const string LPRSearchTargetNumber = "Number";

        /// <summary>
        /// Global and Number both map to "ObjectValue", so the generic side cannot tell those two
        /// targets apart.
        /// </summary>
        public const string GenericSearchTargetGlobal = "ObjectValue";
        public const string GenericSearchTargetSource = "SourceName";
        public const string GenericSearchTargetTime = "Timestamp";
        public const string GenericSearchTargetType = "Type";
        public const string GenericSearchTargetCountry = "CustomTag";
        public const string GenericSearchTargetList = "Message";
        public const string GenericSearchTargetNumber = "ObjectValue";

        /// <summary>
        /// Permission names: one for reading LPR data, and generic read and write for lists.
        /// </summary>
        public const string SecurityLPRRead = "LPR_READ";
        public const string SecurityListsRead = "GENERIC_READ";
        public const string SecurityListsWrite = "GENERIC_WRITE";

        public const string EventTypeLPR = "LPR Event";

        /// <summary>
        /// Keyed by display value, for example "NSW-AUS" to "AUS_NSW". It is filled once by the
        /// static constructor, so entries added to CountryCodeMapping later never reach it.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static Dictionary<string, string> CountryCodeMappingReverse = new Dictionary<string, string>();

        /// <summary>
        /// Maps a country or region code to its display form, such as "AUS_NSW" to "NSW-AUS", "BU"
        /// to "RU" and "X_XX" to "Any". Values must stay unique: the reverse table uses
        /// Dictionary.Add, which throws on a duplicate key. That throw would surface as a
        /// TypeInitializationException and make every member of Constants unusable.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static Dictionary<string, string> CountryCodeMapping = new Dictionary<string, string>
        {
            {"A",           "A"},
            {"AL",          "AL"},
            {"AUS_ACT",     "ACT-AUS"},
            {"AUS_NSW",     "NSW-AUS"},
            {"AUS_NT",      "NT-AUS"},
            {"AUS_QLD",     "QLD-AUS"},
            {"AUS_SA",      "SA-AUS"},
            {"AUS_TAS",     "TAS-AUS"},
            {"AUS_VIC",     "VIC-AUS"},
            {"AUS_WA",      "WA-AUS"},
            {"B",           "B"},
            {"BF",          "BF"},
            {"BG",          "BG"},
            {"BIH",         "BIH"},
            {"BOL",         "BOL"},
            {"BR",          "BR"},
            {"BRN",         "BRN"},
            {"BU",          "RU"},
            {"BW",          "BW"},
            {"CDN_ON",      "ON-CDN"},
            {"CDN_QC",      "QC-CDN"},
            {"CGO",         "ZRE"},
            {"CH",          "CH"},
            {"CN",          "CN"},
            {"CO",          "CO"},
            {"CZ",          "CZ"},
            {"D",           "D"},
            {"DK",          "DK"},
            {"DZ",          "DZ"},
            {"E",           "E"},
            {"EAK",         "EAK"},
            {"EAU",         "EAU"},
            {"EC",          "EC"},
            {"EST",         "EST"},
            {"F",           "F"},
            {"FIN",         "FIN"},
            {"GB",          "GB"},
            {"GH",          "GH"},
            {"GR",          "GR"},
            {"GUY",         "GUY"},
            {"H",           "H"},
            {"HK",          "HK"},
            {"HKJ",         "HKJ"},
            {"HR",          "HR"},
            {"I",           "I"},
            {"IL",          "IL"},
            {"IND",         "IND"},
            {"IRL",         "IRL"},
            {"IS",          "IS"},
            {"KWT",         "KWT"},
            {"L",           "L"},
            {"LS",          "LS"},
            {"LT",          "LT"},
            {"LV",          "LV"},
            {"MA",          "MA"},
            {"MAL",         "MAL"},
            {"MEX_NL",      "MEX"},
            {"MGL",         "MGL"},
            {"MK",          "MK"},
            {"MNE",         "MNE"},
            {"MOC",         "MOC"},
            {"N",           "N"},
            {"NAM",         "NAM"},
            {"NL",          "NL"},
            {"OM",          "OM"},
            {"P",           "P"},
            {"PE",          "PE"},
            {"PL",          "PL"},
            {"PY",          "PY"},
            {"Q",           "Q"},
            {"RA",          "RA"},
            {"RB",          "DY"},
            {"RC",          "RC"},
            {"RCB",         "RCB"},
            {"RCH",         "RHC"},
            {"RI",          "RI"},
            {"RKS",         "RKS"},
            {"RO",          "RO"},
            {"ROU",         "UY"},
            {"RUS",         "RUS"},
            {"RWA",         "RWA"},
            {"S",           "S"},
            {"SD",          "SD"},
            {"SGP",         "SGP"},
            {"SK",          "SK"},
            {"SLO",         "SLO"},
            {"SME",         "SME"},
            {"SRB",         "SRB"},
            {"TN",          "TN"},
            {"TR",          "TR"},
            {"UA",          "UA"},
            {"UAE_AJ",      "AJ-UAE"},
            {"UAE_AZ",      "AD-UAE"},
            {"UAE_DU",      "DU-UAE"},
            {"UAE_FU",      "FU-UAE"},
            {"UAE_RK",      "RAK-UAE"},
            {"UAE_SH",      "SH-UAE"},
            {"UAE_UQ",      "UQ-UAE"},
            {"USA_AL",      "AL-USA"},
            {"USA_AR",      "AR-USA"},
            {"USA_AZ",      "AZ-USA"},
            {"USA_CA",      "CA-USA"},
            {"USA_CO",      "CO-USA"},
            {"USA_CT",      "CT-USA"},
            {"USA_DC",      "DC-USA"},
            {"USA_DE",      "DE-USA"},
            {"USA_GA",      "GA-USA"},
            {"USA_IA",      "IA-USA"},
            {"USA_IL",      "IL-USA"},
            {"USA_KY",      "KY-USA"},
            {"USA_MA",      "MA-USA"},
            {"USA_MD",      "MD-USA"},
            {"USA_MN",      "MN-USA"},
            {"USA_MO",      "MO-USA"},
            {"USA_MS",      "MS-USA"},
            {"USA_NC",      "NC-USA"},
            {"USA_NH",      "NH-USA"},
            {"USA_NJ",      "NJ-USA"},
            {"USA_NM",      "NM-USA"},
            {"USA_NV",      "NV-USA"},
            {"USA_NY",      "NY-USA"},
            {"USA_OH",      "OH-USA"},
            {"USA_OK",      "OK-USA"},
            {"USA_PA",      "PA-USA"},
            {"USA_SC",      "SC-USA"},
            {"USA_TN",      "TN-USA"},
            {"USA_TX",      "TX-USA"},
            {"USA_VA",      "VA-USA"},
            {"USA_WA",      "WA-USA"},
            {"USA_WV",      "WV-USA"},
            {"X_USA",       "US-USA"},
            {"X_EU",        "EU"},
            {"X_XX",        "Any"},
            {"YV",          "YV"},
            {"ZA_EC",       "EC-ZA"},
            {"ZA_FS",       "FS-ZA"},
            {"ZA_GP",       "GP-ZA"},
            {"ZA_LP",       "LP-ZA"},
            {"ZA_MP",       "MP-ZA"},
            {"ZA_NC",       "NC-ZA"},
            {"ZA_NW",       "NW-ZA"},
            {"ZA_WC",       "WC-ZA"},
            {"ZA_ZN",       "ZN-ZA"},
            {"ZW",          "ZW"}
        };

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static Constants()
        {
            // Swaps key and value for each pair; if two keys shared a value, Add would throw here.
            foreach (var kvp in CountryCodeMapping)
                CountryCodeMappingReverse.Add(kvp.Value, kvp.Key);
        }
    }
}
