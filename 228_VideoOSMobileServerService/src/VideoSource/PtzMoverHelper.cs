using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Moves a PTZ camera as a client asks: a move in a direction, a zoom or home, or a preset by
    /// name, as messages to the camera.
    /// </summary>
    internal class PtzMoverHelper
    {
        private readonly Item _camera;

        public PtzMoverHelper(Item camera)
        {
            _camera = camera;
        }

        public void ControlPTZ(PtzParams ptzParams)
        {
            if (ptzParams.CheckForMask(PtzParamsHelper.ParamMask.PtzMove) && ptzParams.PtzMove != PtzParamsHelper.PtzMoves.Unknown)
            {
                // The move names are the ones the platform's PTZ move command takes (PTZMoveCommandData).
                EnvironmentManager.Instance.SendMessage(
                    new Message(MessageId.Control.PTZMoveCommand, EnumsHelper.GetDescription(ptzParams.PtzMove)), _camera.FQID);
            }
            if (ptzParams.CheckForMask(PtzParamsHelper.ParamMask.PtzPreset) && !string.IsNullOrEmpty(ptzParams.PtzPreset))
            {
                var preset = Presets().FirstOrDefault(item => item.Name == ptzParams.PtzPreset);
                if (preset != null)
                {
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.TriggerCommand), preset.FQID);
                }
            }
        }

        /// <summary>
        /// The names of the camera's presets, which a client may ask for by name.
        /// </summary>
        public List<string> GetPresets()
        {
            return Presets().Select(item => item.Name).ToList();
        }

        private IEnumerable<Item> Presets()
        {
            return _camera.GetChildren().Where(item => item.FQID.Kind == Kind.Preset);
        }
    }
}
