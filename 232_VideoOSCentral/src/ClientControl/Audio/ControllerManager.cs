/*
 * Owns one AudioController, created with the manager, whose state and events the plugin shares.
 */
using VideoOS.Shared.ServerAPI;

namespace VideoOS.Central.ClientControl.Audio
{
    public class ControllerManager
    {
        public AudioController AudioController = new AudioController();

        public ControllerManager()
        {
        }
    }
}
