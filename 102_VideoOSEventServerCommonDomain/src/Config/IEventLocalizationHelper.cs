/*
 * Translates an event message text into the given culture.
 */
using System.Globalization;

namespace VideoOS.EventServer.Common.Domain.Config
{
    public interface IEventLocalizationHelper
    {
        string TranslateMessage(CultureInfo culture, string message);
    }
}
