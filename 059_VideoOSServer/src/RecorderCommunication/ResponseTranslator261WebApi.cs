/*
 * Delivers a recording-server response to a recorder using the 26.1 Web API protocol.
 * TranslateAsync accepts only CommonResponseBase instances, creates a visitor bound to the
 * supplied communicator and awaits the response's own dispatch into one of the typed Visit
 * overloads. Every overload maps the response's Token and payload onto a Web API model and posts
 * it to a fixed api/response/... route via the single communicator field. A type with no handler
 * triggers the base class's unsupported-response callback, which makes TranslateAsync return
 * false. An exception response that is refused with a 400 is resent as an error response.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Command.RecordingServer;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Server;
using ErrorResponseModel = VideoOS.Common.Integration.WebApi.ErrorResponseModel;
using WarningResponseModel = VideoOS.Common.Integration.WebApi.WarningResponseModel;
using ExceptionResponseModel = VideoOS.Common.Integration.WebApi.ExceptionResponseModel;
using BoolResponseModel = VideoOS.Common.Integration.WebApi.BoolResponseModel;
using VideoOS.Server.RecordingServerComponent;
using ResponseModel = VideoOS.Common.Integration.WebApi.ResponseModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This class translates a <see cref="ResponseBase"/> to 26.1 WebApi communication protocol as per <see cref="WebApiServer"/>
    /// </summary>
    internal sealed class ResponseTranslator261WebApi : CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Set by the constructor and shared by all Visit overloads that post. It is not checked
        /// for null here; a null communicator fails only at the first SendAsync call.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// <see cref="ResponseTranslator261WebApi"/>
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="onResponseNotSupported"><see cref="OnResponseNotSupported"/></param>
        public ResponseTranslator261WebApi( ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported ) : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Translates a <see cref="ResponseBase"/> to 26.1 <see cref="WebApiServer"/>. 
        /// </summary>
        /// <param name="response"></param>
        /// <param name="communicator"></param>
        /// <returns>Success or failure.</returns>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            // Captured by the callback below. It stays false unless the response turns out to be
            // untranslatable.
            bool translationFailed = false;
            // Responses that are not CommonResponseBase, null included, cannot be dispatched. They
            // produce false without any post.
            if (response is CommonResponseBase commonResponse)
            {
                // The callback is created per call, so its captured flag cannot leak between
                // translations. It is the unsupported-response handler passed to the base class.
                // Because the flag is read only after AcceptAsync completes, any invocation during
                // dispatch counts.
                await commonResponse.AcceptAsync(new ResponseTranslator261WebApi(communicator, async r =>
                {
                    translationFailed = true;
                    // An already completed task. It exists only to give the async lambda something
                    // to await, so the lambda's task finishes right after the flag is set.
                    await Task.CompletedTask;
                }));
            }
            else
            {
                translationFailed = true;
            }

            // True means a handler took the response. Failed HTTP statuses from SendAsync do not
            // change this value, and exceptions from a Visit are not caught in this method.
            return !translationFailed;
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(SuccessResponse response)
        {
            // Every overload throws ArgumentNullException for null before anything is built or
            // sent.
            if (response == null) throw new ArgumentNullException("response");

            // Only the Token is needed for a success, so the base ResponseModel suffices.
            ResponseModel requestModel = new ResponseModel
            {
                Token = response.Token
            };

            // The returned send result is not examined.
            await _communicator.SendAsync("api/response/success", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(FailResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            ResponseModel requestModel = new ResponseModel
            {
                Token = response.Token
            };

            // The failure post reuses the Token-only model and differs from success only in its
            // route.
            await _communicator.SendAsync("api/response/failure", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(BoolResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // The boolean is copied as it stands. For example, Value false with some Token posts
            // that same Token and false to api/response/bool.
            BoolResponseModel requestModel = new BoolResponseModel
            {
                Token = response.Token,
                Value = response.Value
            };

            await _communicator.SendAsync("api/response/bool", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(ErrorResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // Code and message are both carried over. The ExceptionResponse overload also falls
            // back to this method.
            ErrorResponseModel requestModel = new ErrorResponseModel
            {
                Token = response.Token,
                ErrorCode = response.ErrorCode,
                Message = response.Message
            };

            await _communicator.SendAsync("api/response/error", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(WarningResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // Warnings send their Message and Token but no code.
            WarningResponseModel requestModel = new WarningResponseModel
            {
                Token = response.Token,
                Message = response.Message
            };

            await _communicator.SendAsync("api/response/warning", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(ExceptionResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // The exception object goes into the model directly, and serializing it is up to the
            // communicator.
            ExceptionResponseModel requestModel = new ExceptionResponseModel
            {
                Token = response.Token,
                Exception = response.Exception
            };

            // Unlike the other overloads, this one keeps the result, because its status code
            // drives the fallback.
            var sendResult = await _communicator.SendAsync("api/response/exception", requestModel);
            // The pattern is true only for a non-null result with StatusCode 400. In that case, a
            // 400 reply triggers a new post to api/response/error carrying ErrorCode -1, the
            // exception's ToString() text and the original Token. A null result or another status
            // such as 503 ends the method without retrying.
            if (sendResult is { StatusCode: HttpStatusCode.BadRequest })
            {
                //Possible the recorder have an older api that dont support this new exception response type. Try instead with an error response instead.
                await Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
                
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(TimeoutResponse response)
        {
            // A null timeout response throws before any model is created.
            if (response == null) throw new ArgumentNullException("response");

            ResponseModel requestModel = new ResponseModel
            {
                Token = response.Token
            };

            await _communicator.SendAsync("api/response/timeout", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(HeartBeatResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            ResponseModel requestModel = new ResponseModel
            {
                Token = response.Token
            };

            // Heartbeats send just the Token, and the send result is not checked.
            await _communicator.SendAsync("api/response/heartbeat", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(QueryDeviceEvidenceLockSizesResponse response)
        {
            // Currently not supported as response per recorder, instead its include in the query config results
            if (response == null) throw new ArgumentNullException("response");

            await Task.Run(() =>
            {
                throw new NotImplementedException();
            });
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(ProgressResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // The progress value is passed through untouched. This code neither checks nor clamps
            // its range.
            ProgressResponseModel requestModel = new ProgressResponseModel
            {
                Token = response.Token,
                Progress = response.Progress
            };

            await _communicator.SendAsync("api/response/progress", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(FileUploadResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // The StorageId is the only payload alongside the Token.
            FileUploadResponseModel requestModel = new FileUploadResponseModel
            {
                Token = response.Token,
                StorageId = response.StorageId
            };

            await _communicator.SendAsync("api/response/fileupload", requestModel);
        }

        /// <summary>
        /// Visit
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // The new firmware version is copied straight from the response.
            FirmwareUpgradeSuccessResponseModel requestModel = new FirmwareUpgradeSuccessResponseModel
            {
                Token = response.Token,
                NewFirmwareVersion = response.NewFirmwareVersion
            };

            await _communicator.SendAsync("api/response/firmwareupgradesuccess", requestModel);
        }
    }
}
