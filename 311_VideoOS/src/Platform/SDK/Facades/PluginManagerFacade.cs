using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Facades
{
    /// <summary>
    /// The plug-in manager's standalone start and close behind an interface.
    /// </summary>
    internal interface IPluginManagerFacade
    {
        void CloseCheckForStandalone();
    }

    internal class PluginManagerFacade : IPluginManagerFacade
    {
        public void CloseCheckForStandalone()
        {
            PluginManager.CloseCheckForStandalone();
        }
    }
}
