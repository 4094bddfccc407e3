/*
 * Supplies the centralized search view's camera limit, read from the settings store.
 */
using VideoOS.UI.Common.Data;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch
{
    internal class CentralizedSearchSettings : ICentralizedSearchSettings
    {
        public int ViewMaxCameras { get; }

        public CentralizedSearchSettings(ISettings settings)
        {
            // Read once here; the get-only property keeps this value for the object's whole life.
            ViewMaxCameras = settings.GetInt("CentralizedSearch.View.MaxCameras", 100);
        }
    }
}
