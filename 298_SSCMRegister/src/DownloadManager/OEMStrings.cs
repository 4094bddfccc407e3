using System;


namespace DownloadManager
{
    /// <summary>
    /// Constants for registry, install paths and branding shared by the download manager tools.
    /// </summary>
    class OEMStrings
    {
        #region Registry and install path

        /// <summary>
        /// Base key under HKLM; the code in Main.cs opens the SSCM subkey of this, falling back to
        /// the Wow6432Node view.
        /// </summary>
        public static string RegistryLocation = @"SOFTWARE\VideoOS";
        /// <summary>
        /// The bracketed parts are installer property tokens that are left unresolved here.
        /// </summary>
        public static string DefaultProgramPath = @"[ProgramFilesFolder]Calbevia\[ProductName]";

        #endregion Registry and install path

        #region OEM specific text constants

        /// <summary>
        /// Copyright text
        /// </summary>
        public const String DefaultCopyright = "Copyright © 2011 " + CompanyName;

        /// <summary>
        /// Name of the company, that owns the copyright.
        /// </summary>
        public const String CompanyName = "Calbevia Systems A/S";

        /// <summary>
        /// Names of the languages to include
        /// </summary>
        public const String Languages = "ar-SA bg-BG cs-CZ da-DK de-DE en-US es-ES fi-FI fr-FR he-IL hi-IN hu-HU it-IT ja-JP ko-KR nb-NO nl-NL pl-PL pt-BR ru-RU sk-SK sv-SE th-TH tr-TR zh-CN zh-TW";

        /// <summary>
        /// Name of the product
        /// </summary>
        public const String ProductName = "Calbevia MeltaLio Download Manager";

        /// <summary>
        /// Name of the product that is shown in Install/Uninstall programs
        /// </summary>
        public const String RegisterProductName = "Calbevia MeltaLio Download Register";

        /// <summary>
        /// Name of the program that is shown in Install/Uninstall programs
        /// </summary>
        public const String ProgramName = "Download Manager";

        /// <summary>
        /// The name of the library
        /// </summary>
        public const String LibraryName = "SSCM.Interface";

        /// <summary>
        /// The name of the retriever library
        /// </summary>
        public const String LibraryRetriever = "SSCM.Interface.Retriever";

        /// <summary>
        /// Name of the interface library
        /// </summary>
        public const String LibraryInterface = "SSCM.Interface";

        /// <summary>
        /// Name of the string library
        /// </summary>
        public const String StringLibrary = "SSCMStringLibrary";

        /// <summary>
        ///Name of the plugin installer library
        /// </summary>
        public const String PluginInstallHelper = "SSCMPluginInstallHelper";

        /// <summary>
        /// Name of the folder in the program menu directory
        /// </summary>
        public const String ProgramMenuFolder = "DOWNLOADMANAGER_PROGRAM_NAME";

        /// <summary>
        /// The version of the program
        /// </summary>
        public const String ProgramVersion = "1.1.119.5";

        /// <summary>
        /// The name of the interface library mutex
        /// </summary>
        public const string InterfaceMutexName = "SSCM.Interface.Mutex";

        /// <summary>
        /// The name of the interface library event
        /// </summary>
        public const string InterfaceEventName = "SSCM.Interface.Manager.Event";

        /// <summary>
        /// The name of the help file
        /// </summary>
        public const string HelpFilename = "XPE65.chm";

        /// <summary>
        /// The namespace of the Central API
        /// </summary>
        public const string CentralAPINameSpace = "calbeviaSurveillance";

        /// <summary>
        /// The version of the Satellite-files
        /// </summary>
        public const string SatelliteVersion = "1.0.0.0";

        #endregion OEM specific text constants
    }
}
