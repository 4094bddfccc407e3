/*
 * Fills a properties form for an audio view item. The constructor hands a new form to the base
 * class, writes the item's device type into it, then looks up a microphone or speaker by device id
 * in the server configuration and shows its name. Every branch sets the name, to empty when
 * nothing is found. Close only defers to the base.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType
{
    /// <summary>
    /// Properties control for view items of type AudioViewItem
    /// </summary>
    public class AudioPropertiesControl : ContentPropertiesControlBase
    {        
        /// <summary>
        /// Create the properties control showing the device type and name of the audio view item
        /// </summary>        
        public AudioPropertiesControl(AudioViewItem viewItem, ControllerManager controllerManager)
            : base(viewItem, controllerManager, new AudioPropertiesControlForm())
        {
            // The base-class field is cast back to AudioViewItem to read its device type, and
            // ToString gives the enum member name, such as "Speaker".
            AudioViewItem.AudioDeviceType viewItemDeviceType = ((AudioViewItem)_viewItem).DeviceType;
            ((AudioPropertiesControlForm)_uiComponentForm).DeviceType = viewItemDeviceType.ToString();
            switch (viewItemDeviceType)
            {
                case AudioViewItem.AudioDeviceType.Microphone:
                    // The lookup uses the item's device id. A null result leaves the name empty
                    // instead of throwing on microphone.Name.
                    Microphone microphone = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(viewItem.DeviceId);
                    if (microphone != null)
                        ((AudioPropertiesControlForm)_uiComponentForm).DeviceName = microphone.Name;
                    else
                        ((AudioPropertiesControlForm)_uiComponentForm).DeviceName = "";
                    break;
                case AudioViewItem.AudioDeviceType.Speaker:
                    Speaker speaker = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(viewItem.DeviceId);
                    if (speaker != null)
                        ((AudioPropertiesControlForm)_uiComponentForm).DeviceName = speaker.Name;
                    else
                        ((AudioPropertiesControlForm)_uiComponentForm).DeviceName = "";
                    break;
                // Any other device type also gets an empty name.
                default:
                    ((AudioPropertiesControlForm)_uiComponentForm).DeviceName = string.Empty;
                    break;

            }
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
