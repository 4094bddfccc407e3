/*
 * Relays a driver command to a device of one of six kinds, which are chosen by the deviceType path
 * segment. The segment is mapped through deviceTypeToKind to the platform Kind GUID that
 * SendDriverCommand needs. The request is checked in order: bearer token, device type, user
 * context, then the JSON body with timeout, command and parameter. Only after all four pass does
 * the body go out as a DriverCommandMessageData.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.DataModels;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.GatewayService.Session;
using VideoOS.Platform;
using DriverCommandMessageData = VideoOS.Platform.Messaging.DriverCommandData;

namespace VideoOS.GatewayService.Controllers
{
    [Route("REST/v1/Internal/[controller]/{deviceType}/{deviceId}")]
    public class DriverCommandController : CommandController  
    {
        private ILogger<DriverCommandController> _logger;
        /// <summary>
        /// Members are lower-case because Execute lowercases the path segment before parsing it
        /// against these names.
        /// </summary>
        public enum DeviceType
        {
            cameras,
            microphones,
            speakers,
            metadata,
            inputevents,
            outputs
        }

        //Maps the device type to the kind type used to actually send the command
        readonly private Dictionary<DeviceType, Guid> deviceTypeToKind = new()
        {
            { DeviceType.cameras, Kind.Camera },
            { DeviceType.microphones, Kind.Microphone },
            { DeviceType.speakers, Kind.Speaker },
            { DeviceType.metadata, Kind.Metadata },
            { DeviceType.inputevents, Kind.InputEvent },
            { DeviceType.outputs, Kind.Output }
        };

       

        public DriverCommandController(IHttpContextUtilities contextUtilities, ILogger<DriverCommandController> logger, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) : base(contextUtilities, sessionHandler, commandExecuter)
        {
            _logger = logger;            
        }
       
        [HttpGet]
        public ActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        [HttpPost]
        public ActionResult Execute([FromHeader] string authorization, string deviceType, Guid deviceId)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }

            // The segment is lowercased first, so "Cameras" becomes "cameras" and matches.
            // Enum.TryParse also accepts numeric text: "0" yields cameras, while "7" parses to an
            // undefined value that ContainsKey then rejects with 400. This check runs before the
            // user context lookup, so a bad type never touches the session.
            if (!Enum.TryParse(deviceType.ToLower(), out DeviceType deviceTypeEnum) || !deviceTypeToKind.ContainsKey(deviceTypeEnum))
            {
                return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Bad request: invalid parameter value", new
                {
                    deviceType
                });
            }

            if (!TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out var userContext, out var errorResult))
            {
                return errorResult;
            }

            if (TryGetPostData(out DriverCommandData postData, out errorResult, new DriverCommandData()))
            {
                // The Kind GUID is looked up again from the parsed enum, and the body's Command
                // and Parameter are copied into the platform message type. Timeout is passed
                // separately.
                return ExecuteCommand(() => { return _commandExecuter.SendDriverCommand(deviceId, deviceTypeToKind[deviceTypeEnum], userContext, postData.Timeout, new DriverCommandMessageData { Command = postData.Command, Parameter = postData.Parameter }); });
            }
            // This is the error that TryGetPostData produced for the body.
            return errorResult;
        }
    }
}
