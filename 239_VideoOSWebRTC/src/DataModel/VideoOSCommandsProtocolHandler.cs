/*
 * Turns a JSON command received on a data channel into a call on a video source and returns a
 * Response. HandleProtocolCommand reads "method", parses it into RequestMethod and dispatches to
 * one Call method. That method deserializes "params" into a command type with Newtonsoft and
 * invokes the matching PTZ, preset or aux operation on the source. Each Call method turns its own
 * failures into an error Response. The caller instead gets an exception when the object is null or
 * its method is missing or unknown. Every reply is built through CreateResponse, either directly
 * or through CreateError.
 */
using System.Text.Json.Nodes;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VideoOS.WebRTC.DataModel.Commands;

namespace VideoOS.WebRTC.DataModel;

public class VideoOSCommandsProtocolHandler
{
    private Microsoft.Extensions.Logging.ILogger<VideoOSCommandsProtocolHandler> _logger;

    public VideoOSCommandsProtocolHandler(ILogger<VideoOSCommandsProtocolHandler> logger)
    {
        _logger = logger;
    }
    
    // Handle protocol commands

    public Response HandleProtocolCommand(IDrarivelVideoSource videoSource, JsonObject data)
    {
        // A null object is thrown, not answered; WebRTCSession catches and logs it, so the client
        // receives no reply.
        if(data == null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        // The exception built by ValidateData is thrown as is: ArgumentNullException when there is
        // no method, and ArgumentException when the name does not parse.
        if (!ValidateData(data, out var type, out var dataException))
        {
            throw dataException;
        }

        switch (type)
        {
            case RequestMethod.ptzMoveStart:
                return CallPtzMoveStart(videoSource, data, type);
            case RequestMethod.ptzMoveStop:
                return CallPtzMoveStop(videoSource, data, type);
            case RequestMethod.ptzMove:
                return CallPtzMove(videoSource, data, type);
            case RequestMethod.getPresets:
                return CallGetPresets(videoSource, data, type);
            case RequestMethod.goToPresets:
                return CallGoToPresets(videoSource, data, type);
            case RequestMethod.setAux:
                return CallSetAux(videoSource, data, type);
            // Reached when TryParse accepts a number that names no member. For example, "method":
            // "99" parses but matches no case, so the reply carries error code 1.
            default:
                return CreateError(type,"Method not recognized.", 1);
        }
    }

    private static bool ValidateData(JsonObject data, out RequestMethod type, out Exception dataException)
    {
        // Out values must be set before any return; these defaults mean nothing unless the method
        // returns true.
        type = RequestMethod.ptzMoveStart;
        dataException = new Exception();
        
        // The cast yields null both when "method" is absent and when it is JSON null.
        var method = (string?)data["method"];
        if (method == null)
        {
            dataException = new ArgumentNullException(nameof(method));
            return false;
        }
            
        // Parsing is case-sensitive, so "ptzMoveStart" succeeds and "PTZMOVESTART" fails; a
        // numeric string also succeeds.
        if (!Enum.TryParse(method, out type))
        {
            dataException = new ArgumentException("Method not recognized");
            return false;
        }

        return true;
    }

    private Response CallSetAux(IDrarivelVideoSource videoSource, JsonObject jsonObject, RequestMethod type)
    {
        try
        {
            
            // Null means the request had no usable "params", which is reported as code 1. An
            // exception from deserializing or from the device call is reported as code 2.
            var setAux = CallCommand<SetAux>(jsonObject, type);
            if (setAux != null)
            {
                videoSource.PTZAUXExecute(setAux.On, setAux.AuxNumber);
                return CreateResponse(type);
            }
            
            return CreateError(type, "Not formatted correctly.", 1);
        }
        catch (Exception ex)
        {
            return CreateError(type, ex.Message, 2);
        }
    }

    private Response CallGoToPresets(IDrarivelVideoSource videoSource, JsonObject jsonObject, RequestMethod type)
    {
        try
        {
            var goToPresets = CallCommand<GoToPresets>(jsonObject, type);
            if (goToPresets != null)
            {
                // Only the preset Guid comes from the request; the name is set to an empty string.
                videoSource.GotoPreset(new WebRTCPresetItem(goToPresets.PresetId, string.Empty));
                return CreateResponse(type);
            }
            
            return CreateError(type, "Not formatted correctly.", 1);
        }
        catch (Exception ex)
        {
            return CreateError(type, ex.Message, 2);
        }
    }

    private Response CallGetPresets(IDrarivelVideoSource videoSource, JsonObject jsonObject, RequestMethod type)
    {
        try
        {
            // Needs no params; the preset list from the source becomes the Response data.
            var presets = videoSource.GetPresets();
            return CreateResponse(type, presets);
        }
        catch (Exception ex)
        {
            return CreateError(type, ex.Message, 2);
        }
    }

    private Response CallPtzMove(IDrarivelVideoSource videoSource, JsonObject jsonObject, RequestMethod type)
    {
        try
        {
            var ptzMove = CallCommand<PtzMove>(jsonObject, type);
            if (ptzMove != null)
            {
                // The conversion goes through int, so the direction enum in PtzMove and
                // PTZDirection must keep the same number for each direction.
                videoSource.PTZMoveExecute((IDrarivelVideoSource.PTZDirection)(int)ptzMove.Direction);
                return CreateResponse(type);
            }
            
            return CreateError(type, "Not formatted correctly.", 1);
        }
        catch (Exception ex)
        {
            return CreateError(type, ex.Message, 2);
        }
    }

    private Response CallPtzMoveStop(IDrarivelVideoSource videoSource, JsonObject jsonObject, RequestMethod type)
    {
        try
        {
            // Stop reads no params, so a request without "params" still succeeds.
            videoSource.PTZMoveStopExecute();
            return CreateResponse(type);
        }
        catch (Exception ex)
        {
            return CreateError(type,ex.Message,2);
        }
    }

    private Response CallPtzMoveStart(IDrarivelVideoSource videoSource, JsonObject jsonObject, RequestMethod type)
    {
        try
        {
            
            var ptzMoveStart = CallCommand<PtzMoveStart>(jsonObject, type);
            if (ptzMoveStart != null)
            {
                // Pan, tilt, zoom and their speeds are passed straight through, with no range
                // checks in this class.
                videoSource.PTZMoveStartExecute(ptzMoveStart.Pan, ptzMoveStart.Tilt, ptzMoveStart.Zoom, ptzMoveStart.PanSpeed, ptzMoveStart.TiltSpeed, ptzMoveStart.ZoomSpeed);
                return CreateResponse(type);
            }
            
            return CreateError(type, "Not formatted correctly.", 1);
        }
        catch (Exception ex)
        {
            return CreateError(type, ex.Message, 2);
        }
    }

    /// <summary>
    /// Re-serializes the params node to text so that Newtonsoft can bind it to T.
    /// </summary>
    private T? CallCommand<T>(JsonObject jsonObject, RequestMethod type) where T: class
    {
        // The indexer gives null when "params" is absent or JSON null; callers report that as a
        // formatting error.
        var data = jsonObject["params"];
        if (data == null)
        {
            return null;
        }

        return JsonConvert.DeserializeObject<T>(data.ToJsonString());
    }

    /// <summary>
    /// Success depends only on error, so a Response that has data and an error is still a failure.
    /// </summary>
    private Response CreateResponse(RequestMethod method, object? data = null, ErrorObject? error = null)
    {
        return new Response()
        {
            Success = error == null,
            Method = method.ToString(),
            Data = data,
            Error = error
        };
    }
    
    /// <summary>
    /// Codes used in this class are 1 for an unknown method or missing params, and 2 for the
    /// message of a caught exception.
    /// </summary>
    private Response CreateError(RequestMethod method, string message, int errorCode)
    {
        var error = new ErrorObject()
        {
            Code = errorCode,
            Message = message,
        };
        
        return CreateResponse(method, null, error);
    }
}
