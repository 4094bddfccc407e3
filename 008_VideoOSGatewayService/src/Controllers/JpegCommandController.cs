/*
 * Returns JPEG images from a camera for one of two tasks: JpegGetLive for the current frame at a
 * requested width and height, or JpegGet for a frame at a given timestamp. The token and user
 * context are checked first. The task then decides which request body type is parsed and which
 * executer call runs inside ExecuteCommand. A missing or unknown task gives 404 without reading
 * the body.
 */
using Microsoft.AspNetCore.Mvc;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.DataModels;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.GatewayService.Session;
using System;
using VideoOS.Platform;
using System.Net;

namespace VideoOS.GatewayService.Controllers
{
    [Route("REST/v1/Internal/CameraCommands/[controller]/{cameraId}")]
    [ApiController]
    public class JpegCommandController : CommandController
    {
        /// <summary>
        /// Bound from the query string; the names must match the task values that clients send.
        /// </summary>
        public enum CameraTaskName
        {
            JpegGetLive,
            JpegGet
        }
        public JpegCommandController(IHttpContextUtilities contextUtilities, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) 
            : base(contextUtilities, sessionHandler, commandExecuter)
        { }

        [HttpGet]
        public IActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        [HttpPost]
        public ActionResult Execute([FromHeader] string authorization, Guid cameraId, CameraTaskName? task)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }

            if (!TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out var userContext, out var errorResult))
            {
                return errorResult;
            }            

            // A null task matches no case and reaches the 404 below.
            switch(task)
            {
                case CameraTaskName.JpegGetLive:
                    {                        
                        // Each task has its own body type, so parsing happens inside its case. The
                        // braces give each case its own postData variable.
                        if (TryGetPostData(out JpegGetLiveRequestData postData, out errorResult, new JpegGetLiveRequestData()))
                        {
                            // Width and Height are passed on as given; any checks on them come
                            // from the data annotations run in TryGetPostData.
                            return ExecuteCommand(() => { return _commandExecuter.GetLiveJpeg(cameraId, userContext, postData.Width, postData.Height); });
                        }

                        return errorResult;
                    }
                case CameraTaskName.JpegGet:
                    {                        
                        if (TryGetPostData(out JpegGetRequestData postData, out errorResult, new JpegGetRequestData()))
                        {
                            // TimeStamp chooses the recorded frame; the argument order here
                            // differs from GetLiveJpeg.
                            return ExecuteCommand(() => { return _commandExecuter.GetJpeg(userContext, cameraId, postData.TimeStamp);});
                        }

                        return errorResult;
                    }                    
                default:
                    break;
            }

            return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
        }
    }
}
