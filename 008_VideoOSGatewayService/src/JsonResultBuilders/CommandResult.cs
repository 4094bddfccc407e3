/*
 * Turns a command Response into a JsonResult. GetJson tests the response against each known
 * subtype in a fixed order and hands the first match to a private builder. Each builder wraps a
 * per-type anonymous object in an outer { result: ... } container, serialized with the
 * serializerOptions inherited from ResultBuilder. Success builders return HTTP 200 and include the
 * TaskResult enum as its name string, except the driver-success builder, which carries only the
 * driver's response. Driver errors are mapped to an error status through ErrorResultBuilder, and a
 * non-null response of any other type falls back to a result holding only taskResult.
 */
using Microsoft.AspNetCore.Mvc;
using System.Net;
using System.Text.RegularExpressions;
using VideoOS.GatewayService.Command.Data;

namespace VideoOS.GatewayService.JsonResultBuilders
{

    /// <summary>
    /// Result builder for command results
    /// </summary>
    public class CommandResult : ResultBuilder
    {
        /// <summary>
        /// Returns a JsonResult object from a response object.
        /// </summary>
        /// <param name="commandResponse"></param>
        /// <returns>JsonResult object</returns>
        /// <exception cref="Exception">If the response is null.</exception>
        public static JsonResult GetJson(Response commandResponse)
        {

            // Type tests run top to bottom and the first match returns, so a response that is an
            // instance of more than one listed type is handled by the earliest check.
            if (commandResponse is PtzAbsolutePositionResponse ptzAbsolutePositionResponse)
                return GetPtzAbsolutePositionResponse(ptzAbsolutePositionResponse, commandResponse.TaskResult);

            if (commandResponse is DriverCommandSuccessResponse driverCommandSuccessResponse)
                return GetDriverCommandSuccessResponse(driverCommandSuccessResponse);

            // The base Response is passed rather than a pattern variable; the error builder casts
            // it back to DriverCommandErrorResponse itself.
            if (commandResponse is DriverCommandErrorResponse)
                return GetDriverCommandErrorResponse(commandResponse);

            if (commandResponse is JpegDataResponse jpegDataResponse)
                return GetJpegDataResponse(jpegDataResponse, commandResponse.TaskResult);

            if (commandResponse is IOStateResponse iOStateResponse)
                return GetIOStateResponse(iOStateResponse, commandResponse.TaskResult);

            if (commandResponse is PtzSessionInfoResponse ptzSessionInfoResponse)
                return GetPtzSessionInfoResponse(ptzSessionInfoResponse, commandResponse.TaskResult);

            if (commandResponse is SequenceDataResponse sequenceDataResponse)
                return GetSequenceDataResponse(sequenceDataResponse, commandResponse.TaskResult);

            // This is the fallback for any other non-null Response: the JSON body is { result: {
            // taskResult: "<enum name>" } } with status 200.
            if (commandResponse != null)
            {
                var results = new
                {
                    taskResult = commandResponse.TaskResult.ToString(),
                };

                var resultContainer = new
                {
                    result = results
                };

                return new JsonResult(resultContainer, serializerOptions)
                {
                    StatusCode = (int)HttpStatusCode.OK,
                };
            }

            // Reached only when commandResponse is null, since every non-null value is caught by
            // the fallback above.
            throw new Exception("Unsupported response type");
        }

        private static JsonResult GetPtzAbsolutePositionResponse(PtzAbsolutePositionResponse response, TaskResultEnum taskResult)
        {
            // Pan, tilt and zoom are copied as given, with no unit conversion here.
            var results = new
            {
                pan = response.Pan,
                tilt = response.Tilt,
                zoom = response.Zoom,
                taskResult = taskResult.ToString(),
            };

            var resultContainer = new
            {
                result = results
            };

            return new JsonResult(resultContainer, serializerOptions)
            {
                StatusCode = (int)HttpStatusCode.OK,
            };
        }

        private static JsonResult GetJpegDataResponse(JpegDataResponse response, TaskResultEnum taskResult)
        {
            var results = new
            {
                dateTime = response.FrameDateTime,
                jpegData = response.JpegDataAsBase64,
                taskResult = taskResult.ToString(),
            };

            var resultContainer = new
            {
                result = results
            };

            return new JsonResult(resultContainer, serializerOptions)
            {
                StatusCode = (int)HttpStatusCode.OK,
            };
        }
        private static JsonResult GetIOStateResponse(IOStateResponse response, TaskResultEnum taskResult)
        {
            var results = new
            {
                ioState = response.IOState,
                taskResult = taskResult.ToString(),
            };

            var resultContainer = new
            {
                result = results
            };

            return new JsonResult(resultContainer, serializerOptions)
            {
                StatusCode = (int)HttpStatusCode.OK,
            };
        }

        private static JsonResult GetPtzSessionInfoResponse(PtzSessionInfoResponse response, TaskResultEnum taskResult)
        {
            // UserInfo may be null, in which case sid and displayName become null instead of
            // throwing; info itself is dereferenced directly.
            var info = response.ptzSessionInfo;
            var results = new
            {
                priority = info.Priority,
                reserved = info.Reserved,
                timeoutSec = info.TimeoutSec,
                timeoutLeftSec = info.TimeoutLeftSec,
                isPaused = info.IsPaused,
                isAnonymous = info.IsAnonymous,
                isLicensed = info.IsLicensed,
                patrollingProfileId = info.PatrollingProfileId,
                manualPatrollingProfileId = info.ManualPatrollingProfileId,
                isPatrolling = info.IsPatrolling,
                sid = info.UserInfo?.Sid,
                displayName = info.UserInfo?.DisplayName,
                taskResult = taskResult.ToString(),
            };

            var resultContainer = new
            {
                result = results
            };

            return new JsonResult(resultContainer, serializerOptions)
            {
                StatusCode = (int)HttpStatusCode.OK,
            };
        }

        private static JsonResult GetDriverCommandSuccessResponse(DriverCommandSuccessResponse response)
        {
            // Unlike the other builders, no taskResult field is added; the body holds just the
            // driver's response.
            var results = new
            {
                response = response.Response,
            };

            var resultContainer = new
            {
                result = results
            };

            return new JsonResult(resultContainer, serializerOptions)
            {
                StatusCode = (int)HttpStatusCode.OK,
            };
        }

        private static JsonResult GetDriverCommandErrorResponse(Response commandResponse)
        {
            var driverCommandErrorResponse = (DriverCommandErrorResponse)commandResponse;
            var errorPrefix = "ERROR: ";

            // Builds the pattern ^(?i)ERROR: \d{3}, so the text must start with "ERROR: " in any
            // letter case, followed by three digits.
            var regexStatusCodePattern = $"^(?i){errorPrefix}" + @"\d{3}";
            var matchDriverStringHttpStatusCode = Regex.Match(driverCommandErrorResponse.ErrorText, regexStatusCodePattern);
            if (matchDriverStringHttpStatusCode.Success)
            {
                // Strips the seven-character prefix from the matched text. For "ERROR: 404 Not
                // found" the match is "ERROR: 404", leaving "404", which parses to 404.
                if (int.TryParse(matchDriverStringHttpStatusCode.Groups[0].Value.Substring(errorPrefix.Length), out int driverHttpStatusCode))
                {
                    // If the error is an http status code, we split the http status code and the error msg, and return a JsonResult with the http status code as the status code.
                    var httpErrorCode = (HttpStatusCode)driverHttpStatusCode;
                    // The message is whatever follows the match, with leading spaces removed, so
                    // the example above yields "Not found" sent with status 404. The digits need
                    // not be followed by a space: "ERROR: 5031" gives status 503 and message "1".
                    var httpErrorMsg = driverCommandErrorResponse.ErrorText.Substring(matchDriverStringHttpStatusCode.Groups[0].Length).TrimStart();

                    return ErrorResultBuilder.GetJson(httpErrorCode, httpErrorMsg);
                }
            }

            // Without a leading status code, the error reason decides the status: command errors
            // give 502, timeouts give 504, and any other reason gives 500, each with the full
            // error text.
            switch (driverCommandErrorResponse.ErrorReason)
            {
                case DriverCommandErrorReason.CommandError:
                    return ErrorResultBuilder.GetJson(HttpStatusCode.BadGateway, driverCommandErrorResponse.ErrorText);

                case DriverCommandErrorReason.Timeout:
                    return ErrorResultBuilder.GetJson(HttpStatusCode.GatewayTimeout, driverCommandErrorResponse.ErrorText);

                default: return ErrorResultBuilder.GetJson(HttpStatusCode.InternalServerError, driverCommandErrorResponse.ErrorText);
            }
        }

        private static JsonResult GetSequenceDataResponse(SequenceDataResponse response, TaskResultEnum taskResult)
        {
            var results = new
            {
                array = response.array,
                taskResult = taskResult.ToString(),
            };

            var resultContainer = new
            {
                result = results
            };

            return new JsonResult(resultContainer, serializerOptions)
            {
                StatusCode = (int)HttpStatusCode.OK,
            };
        }
    }
}
