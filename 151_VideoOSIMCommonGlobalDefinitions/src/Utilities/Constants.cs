using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement;

namespace VideoOS.IM.Common.GlobalDefinitions.Utilities
{
    /// <summary>
    /// Definitions used throughout the implementation
    /// </summary>
    [SuppressMessage("Performance", "CA1810:Initialize reference type static fields inline", Justification = "Static ctor because need to handle all constant... and allows specific documentation.")]
    public static class Constants
    {
        /// <summary>
        /// Incident Manager Plugin ID. The plugin ID associated with the implemented SDK 3.0 features.
        /// Used to enable/disable the plugin on given system.
        /// </summary>
        public static readonly Guid IncidentManagerPluginId = new Guid("6053b0b4-3e97-4a86-8e46-d1a9ce807ed1");

        ///<summary>
        /// Incident Manager License Property Id.
        /// </summary>
        public static readonly string IncidentManagerLicenseId = "XPIM";

        ///<summary>How long to keep incidents by deafult</summary>
        public static readonly int DaysToKeepIncidentsDefault = 7;

        ///<summary>
        /// The name of the Incident Manager Web Api Identity.
        /// </summary>
        public static readonly string WebApiIdentityName = "Incident Manager Web API";

        /// <summary>
        /// Groups the localization markers. Only strings that begin with the prefix below are
        /// looked up as resource keys; every other string is shown as written.
        /// </summary>
        public static class Translations
        {
            ///<summary>
            /// Translation Prefix.
            ///  Used to indicate that the used string is actually a referece key.
            ///  the exact content, the next group of characters indicates how it should be translated.
            ///  to avoid a strategy that would translate all
            ///  only strings starting with this "key" get localized.
            ///  YES I know 'key' is overloaded in different contexts, we're one planet.
            /// </summary>
            public static string TranslationPrefix
            {
                // A getter returns the same literal on each read, so the prefix can never be
                // reassigned at run time. That matters because stored strings depend on it.
                get
                {
                    // Changing this literal would stop every string already saved with the old
                    // prefix from being recognised as a resource key.
                    return "##Translate##";
                }
            }
        }
    }
}
