using System;
using System.Drawing;
using System.Web.Services.Protocols;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.ServerAPI;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A PTZ movement or position request of the preset dialog, carried out on the camera's PTZ
    /// device by PtzCommandHandler; CommandName tells the dialog's response handler which it was.
    /// </summary>
    public abstract class PtzCommandBase : CommandBase
    {
        protected PtzCommandBase(string commandName, IPtz ptz)
        {
            CommandName = commandName;
            Ptz = ptz;
        }

        public string CommandName { get; private set; }

        public IPtz Ptz { get; private set; }
    }

    /// <summary>
    /// MoveAbsolute / MoveRelative (with their arguments) or MoveHome.
    /// </summary>
    public class PtzCommand : PtzCommandBase
    {
        public PtzCommand(string commandName, PtzArgs args, IPtz ptz) : base(commandName, ptz)
        {
            Args = args;
        }

        public PtzArgs Args { get; private set; }
    }

    /// <summary>
    /// Centers the camera on a point clicked in its image of the given size.
    /// </summary>
    public class PtzCenterCommand : PtzCommandBase
    {
        public PtzCenterCommand(Point centerPoint, int imageWidth, int imageHeight, IPtz ptz) : base("ClickToCenter", ptz)
        {
            CenterPoint = centerPoint;
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
        }

        public Point CenterPoint { get; private set; }

        public int ImageWidth { get; private set; }

        public int ImageHeight { get; private set; }
    }

    /// <summary>
    /// Reads the camera's absolute position; Update is handed back with the position.
    /// </summary>
    public class PtzCommandGetAbsolutePosition : PtzCommandBase
    {
        public PtzCommandGetAbsolutePosition(IPtz ptz, bool update) : base("GetAbsolutePosition", ptz)
        {
            Update = update;
        }

        public bool Update { get; private set; }
    }

    /// <summary>
    /// The camera's absolute position.
    /// </summary>
    public class PtzResponseGetAbsolutePosition : ResponseBase
    {
        public PtzResponseGetAbsolutePosition(PtzArgs args, bool update)
        {
            Args = args;
            Update = update;
        }

        public PtzArgs Args { get; private set; }

        public bool Update { get; private set; }
    }

    /// <summary>
    /// Carries out the preset dialog's PTZ commands. A recorder fault comes back as an ErrorResponse
    /// with the fault's error and sub error codes (as the presets tab reads them from a SOAP fault),
    /// any other failure as an unknown error.
    /// </summary>
    public class PtzCommandHandler : ICommandHandler
    {
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            ResponseBase response;
            try
            {
                response = Execute(command);
            }
            catch (SoapException ex)
            {
                Tuple<int, int> errorDetails = SoapDeserialize.DeserializeErrorDetails(ex);
                response = new ErrorResponse(errorDetails.Item1, errorDetails.Item2, ex.Message);
            }
            catch (Exception ex)
            {
                response = new ErrorResponse(ErrorResponse.ERROR_UNKNOWN, ex.Message);
            }
            response.Token = command.Token;
            responseSink.AddResponse(response);
        }

        private static ResponseBase Execute(CommandBase command)
        {
            PtzCommandGetAbsolutePosition getPosition = command as PtzCommandGetAbsolutePosition;
            if (getPosition != null)
                return new PtzResponseGetAbsolutePosition(getPosition.Ptz.GetAbsolutePosition(), getPosition.Update);

            PtzCenterCommand center = command as PtzCenterCommand;
            if (center != null)
            {
                // A negative zoom leaves the zoom as it is.
                center.Ptz.CenterOnPositionInView(center.CenterPoint.X, center.CenterPoint.Y, center.ImageWidth, center.ImageHeight, center.ImageWidth, center.ImageHeight, -1);
                return new SuccessResponse();
            }

            PtzCommand move = command as PtzCommand;
            if (move == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            switch (move.CommandName)
            {
                case "MoveAbsolute":
                    move.Ptz.MoveAbsolute(move.Args);
                    break;
                case "MoveRelative":
                    move.Ptz.MoveRelative(move.Args);
                    break;
                case "MoveHome":
                    move.Ptz.MoveHome();
                    break;
                default:
                    throw new ArgumentException("Unknown PTZ command " + move.CommandName, "command");
            }
            return new SuccessResponse();
        }
    }
}
