/*
 * Moves a camera in response to a client PTZ command: parameters are parsed from the command, the
 * camera is found in the user's configuration by ID, and the move is handed to PtzMoverHelper. A
 * missing camera ID and an unknown camera both return CameraNotFound; exceptions are not caught
 * here.
 */
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelControlPTZ
    {
        private ICommChannelUserContex _context;

        internal CommChannelControlPTZ(ICommChannelUserContex userContext)
        {
            _context = userContext;
        }

        public ErrorCodes ProcessCommandControlPTZ(Command tCommand, string tChannelID, Mobile.MetaChannel.IInputResponse iResponse)
        {
            var error = ErrorCodes.OK;
           
            var ptzParam = new PtzParams(tCommand, (uint)PtzParamsHelper.ParamMask.All);
            error = ptzParam.CheckForMask(PtzParamsHelper.ParamMask.CameraId) ? ErrorCodes.OK : ErrorCodes.CameraNotFound;
            if (error == ErrorCodes.OK)
            {
                var camera = _context.UserContext.Configuration.GetItem(ptzParam.CameraId, Kind.Camera);
                if (camera != null)
                {
                    var ptzMover = new PtzMoverHelper(camera);
                    // Once the camera is found, the command reports OK whatever ControlPTZ does,
                    // unless it throws.
                    ptzMover.ControlPTZ(ptzParam);
                }
                else
                {
                    error = ErrorCodes.CameraNotFound;
                }
            }

            return error;
        }
    }
}
