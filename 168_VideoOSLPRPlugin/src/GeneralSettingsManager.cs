using System;
using System.Globalization;
using System.Xml;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin
{
    /// <summary>
    /// The LPR plug-in's general settings, which its options page (Tools, Options) keeps in the
    /// plug-in's options configuration: how many days the LPR events are kept.
    /// </summary>
    internal class GeneralSettingsManager
    {
        internal const string SettingsElementName = "LPRGeneralSettings";
        internal const string DaysToKeepLPREventsAttributeName = "DaysToKeepLPREvents";

        /// <summary>
        /// Kept until the options page saves another value.
        /// </summary>
        internal const int DefaultDaysToKeepLPREvents = 30;

        private readonly int _daysToKeepLPREvents;

        public GeneralSettingsManager()
        {
            _daysToKeepLPREvents = ReadDaysToKeepLPREvents();
        }

        /// <summary>
        /// How long after its detection an LPR event expires.
        /// </summary>
        public TimeSpan LPREventsExpireTimeSpan => TimeSpan.FromDays(_daysToKeepLPREvents);

        public void Close()
        {
        }

        internal static int ReadDaysToKeepLPREvents()
        {
            var settings = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(LPRPluginDefinition.GeneralSettingsOptionsDialogPluginId, false);
            var value = settings?.Attributes?[DaysToKeepLPREventsAttributeName]?.Value;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var days) && days > 0 ? days : DefaultDaysToKeepLPREvents;
        }

        internal static void SaveDaysToKeepLPREvents(int days)
        {
            var document = new XmlDocument();
            var settings = document.CreateElement(SettingsElementName);
            settings.SetAttribute(DaysToKeepLPREventsAttributeName, days.ToString(CultureInfo.InvariantCulture));
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(LPRPluginDefinition.GeneralSettingsOptionsDialogPluginId, false, settings);
        }
    }
}
