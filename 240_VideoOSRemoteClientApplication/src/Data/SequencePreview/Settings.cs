/*
 * Exposes one process-wide ISettings object, created once as a SettingsManager.
 */
using VideoOS.UI.Common.Data;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class Settings
    {
        public static ISettings Instance = new SettingsManager();
    }
}
