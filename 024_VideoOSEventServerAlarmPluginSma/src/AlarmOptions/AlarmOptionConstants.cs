/*
 * Shared keys for the alarm sound-notification option and its saved-options message.
 */
namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmOptions
{
    class AlarmOptionConstants
    {
        /// <summary>
        /// SaveChanges posts this after saving, whatever the save result.
        /// </summary>
        internal static readonly string PropertiesUpdated = "AlarmOptionsDialogPlugin.PropertiesUpdated";
        internal static readonly string SoundNotificationProperty = "SoundNotification";
    }
}
