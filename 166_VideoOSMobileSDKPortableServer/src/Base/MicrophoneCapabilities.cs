/*
 * Adds nothing to the streaming device capabilities; all flags and parsing come from the base
 * class.
 */
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class MicrophoneCapabilities : StreamingDeviceCapabilities, IMicrophoneCapabilities
    {
        public MicrophoneCapabilities()
        {
            
        }
    }
}
