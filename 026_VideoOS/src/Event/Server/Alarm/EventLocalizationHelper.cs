using System.Collections;
using System.Globalization;
using System.Resources;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Resources.Strings;
using VideoOS.EventServer.Common.Domain.Config;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Translates an event type message, which is kept in the server's default text, to a culture:
    /// the event server resource whose default text the message is gives the culture's text. A null
    /// culture, or a message that is no such text, returns the message as it is.
    /// </summary>
    internal class EventLocalizationHelper : IEventLocalizationHelper
    {
        public string TranslateMessage(CultureInfo culture, string message)
        {
            if (culture == null || string.IsNullOrEmpty(message))
            {
                return message;
            }

            ResourceSet defaultTexts;
            try
            {
                defaultTexts = EventServerResources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            }
            catch (MissingManifestResourceException)
            {
                return message;
            }

            if (defaultTexts != null)
            {
                foreach (DictionaryEntry entry in defaultTexts)
                {
                    if (message == entry.Value as string)
                    {
                        return LocalizationHelper.GetLocalizedString((string)entry.Key, culture, message);
                    }
                }
            }
            return message;
        }
    }
}
