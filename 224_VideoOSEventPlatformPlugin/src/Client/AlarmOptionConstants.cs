/*
 * Holds two string keys: a message name announcing updated alarm option properties and the sound
 * notification property name.
 */
using VideoOS.Platform;
using VideoOS.Platform.Client;
namespace VideoOS.Event.PlatformPlugin.Client
{
	#region PropertyClass

	internal class AlarmOptionConstants
	{
		internal static readonly string PropertiesUpdated = "AlarmOptionsDialogPlugin.PropertiesUpdated";
		internal static readonly string SoundNotificationProperty = "SoundNotification";
	}
	#endregion PropertyClass
}
