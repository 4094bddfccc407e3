/*
 * Holds a relative help path template with {locale} and {topic} placeholders.
 */
using VideoOS.RemoteClient.Application.Data;

namespace VideoOS.RemoteClient.Application.Managers
{
    internal class HelpManagerClassFactory
    {
        private const string DefaultOfflineHelpPath = ".\\HtmlHelp\\{locale}\\default.htm#cshid={topic}";
    }
}
