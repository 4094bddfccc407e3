/*
 * Serializable command and response types for asking about recorder status and for activating a
 * recorder. RecorderStatusInfo holds one recorder's ID and three status values, which are set only
 * by its constructor. RecorderStatusResponse carries an array of these beside an inner Response.
 * RecorderActivateCommand carries one recorder ID, and its ResponseMapper wraps whatever Response
 * comes back in a RecorderActivateResponse.
 */
using System;

using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
    [Serializable] 
    public class RecorderStatusCommand: Command
    {
        public RecorderStatusCommand()
        {}
    }
 
    [Serializable] 
    public class RecorderStatusInfo
    {
        Guid _id;
        RecorderStatus _status;
		RecorderConnectionStatus _connectionStatus;
        RecorderAttachStatus _attachStatus;

        public Guid Id { get { return _id; } }
        public RecorderStatus Status { get { return _status; } }
        public RecorderConnectionStatus ConnectionStatus { get { return _connectionStatus; } }
        public RecorderAttachStatus AttachStatus { get { return _attachStatus; } }

        public RecorderStatusInfo(Guid id, RecorderStatus status, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus)
        {
            _id = id;
            _status = status;
            _connectionStatus = connectionStatus;
            _attachStatus = attachStatus;
        }

        /// <summary>
        /// Builds a new instance from the four current property values. The fields are only ever
        /// assigned in the constructor, so the original and the copy keep equal values from then
        /// on.
        /// </summary>
        public RecorderStatusInfo Clone()
        {
            return new RecorderStatusInfo(Id, Status, ConnectionStatus, AttachStatus);
        }
    }

    [Serializable] 
    public class RecorderStatusResponse: Response
    {
        Response _response;

        RecorderStatusInfo[] _attachedRecorders;

        public Response Response { get { return _response; } }

        /// <summary>
        /// Returns the stored array as given, so callers see the same array the constructor
        /// received and can change it.
        /// </summary>
        public RecorderStatusInfo[] RecorderStatusInfoList { get { return _attachedRecorders; } }

        public RecorderStatusResponse(Response reponse, RecorderStatusInfo[] attachedRecorders)
        {
            _attachedRecorders = attachedRecorders;
            _response = reponse;
        }
    }

    [Serializable]
    public class RecorderActivateCommand: Command
    {
        Guid _recorderID;

        public RecorderActivateCommand(Guid recorderID)
        {
            _recorderID = recorderID;
        }

        public Guid RecorderID { get { return _recorderID; } }

        /// <summary>
        /// The incoming response becomes the inner Response of the typed result; its contents are
        /// not copied.
        /// </summary>
        public override Response ResponseMapper(Response response)
        {
            return new RecorderActivateResponse(response);
        }
    }

    [Serializable]
    public class RecorderActivateResponse: Response
    {
        Response _response;

        public RecorderActivateResponse(Response reponse)
        {
            _response = reponse;
        }

        public Response Response { get { return _response; } }
    }
}
