using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;

using VideoOS.Common.ConfigurationItems;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.Integration.WebApi.Models.Server;

namespace VideoOS.Recorder.WebApi
{
    /// <summary>
    /// A dispatcher of WebApi controllers that are built based on routes under /api/commands/hardware
    /// </summary>
    [RoutePrefix("api/commands/hardware")]
    public sealed class HardwareController : ApiController
    {
        /// <summary>
        /// Set once by the constructor; the file upload action also uses its file storage.
        /// </summary>
        private ICommManager _communicationManager;

        internal HardwareController(ICommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Handles the scan command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("scan")]
        public IHttpActionResult HardwareScan([FromBody]HardwareScanModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The scan operation is converted to the internal type; the XML arguments are passed
            // through unparsed.
            var hardwareScanOperation = VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToHardwareScanOperation(model.HardwareScanOperationDto);
            // Arguments are positional; the order must match the parameters of
            // HardwareScanCommand.Create.
            var workCommand = HardwareScanCommand.Create(
                model.RecorderId,
                model.SessionId,
                hardwareScanOperation,
                model.CredentialsXml,
                model.UseDefaultCredentials,
                model.UseSecurePort,
                model.PrioritizedDriversXml,
                model.SelectedDriversXml,
                model.AddressIntervalsXml,
                model.AddressDriverPairsXml,
                model.HostedScanParametersXml);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the PrepareMoveHardware command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("preparemove")]
        public IHttpActionResult PrepareMoveHardwareCommand([FromBody]PrepareMoveHardwareModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var workCommand = new PrepareMoveHardwareCommand(model.HardwareId, model.TimeoutSeconds);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the ChangeHardwarePassword command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("changehardwarepassword")]
        public IHttpActionResult ChangeHardwarePasswordCommand([FromBody]ChangeHardwarePasswordModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var workCommand = new ChangeHardwarePasswordCommand(model.HardwareId, model.NewPassword, model.TargetUserName);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the HardwareSetupInformation command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("getsetupinformation")]
        public IHttpActionResult HardwareSetupInformationCommand([FromBody]HardwareSetupInformationModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Nine positional arguments, including credentials; the order must match the command
            // constructor.
            var workCommand = new HardwareSetupInformationCommand(model.RecorderId, model.Address, model.UserName, model.Password, model.CustomDriverData, model.DriverNumber, model.AcceptMacAddress, model.AacSupported, model.HttpsPort);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the GetHardwareNetworkSettingsCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [HttpPost]
        [Route("gethardwarenetworksettings")]
        public IHttpActionResult GetHardwareNetworkSettingsCommand([FromBody]GetHardwareNetworkSettingsModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var workCommand = new GetHardwareNetworkSettingsCommand(model.HardwareId);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the SetHardwareNetworkSettingsCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("sethardwarenetworksettings")]
        public IHttpActionResult SetHardwareNetworkSettingsCommand([FromBody]SetHardwareNetworkSettingsModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var workCommand = new SetHardwareNetworkSettingsCommand(model.HardwareId, model.HardwareAddress, model.HardwarePort, model.DefaultGateway, model.SubnetMask);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the GetHardwareUsersCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [HttpPost]
        [Route("gethardwareusers")]
        public IHttpActionResult GetHardwareUsersCommand([FromBody]GetHardwareUsersModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var workCommand = new GetHardwareUsersCommand(model.HardwareId);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the PingDeviceCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("pingdevice")]
        public IHttpActionResult PingDeviceCommand([FromBody]PingDeviceModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var workCommand = new PingDeviceCommand(model.DeviceAddress, model.RecorderId, model.Timeout);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the AddHardwareUserCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("addhardwareuser")]
        public IHttpActionResult AddHardwareUser([FromBody]AddHardwareUserModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The web user model is converted into the internal hardware user before the command
            // is built.
            var hardwareUser = HardwareUserModel.ToHardwareUser(model.HardwareUser);
            var workCommand = new AddHardwareUserCommand(model.HardwareId, hardwareUser);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the DeleteHardwareUserCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [HttpPost]
        [Route("deletehardwareuser")]
        public IHttpActionResult DeleteHardwareUserCommand([FromBody]DeleteHardwareUserModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var workCommand = new DeleteHardwareUserCommand(model.HardwareId, model.UserName);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the SetupInitialHardwareUserCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("setupinitialhardwareuser")]
        public IHttpActionResult SetupInitialHardwareUserCommand([FromBody]HardwareInitialSetupModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Converted the same way as when adding a hardware user, then passed with the address
            // and driver number.
            var hardwareUser = HardwareUserModel.ToHardwareUser(model.HardwareUser);
            var workCommand = new SetupInitialHardwareUserCommand(
                model.RecorderId,
                model.HardwareUri,
                model.DriverNumber,
                hardwareUser,
                model.SecurePort);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the FirmwareUpgradeCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("firmwareupgrade")]
        public IHttpActionResult FirmwareUpgrade([FromBody]FirmwareUpgradeModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var workCommand = new FirmwareUpgradeCommand(model.HardwareId, model.FileId);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the FileUpload command
        /// </summary>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("fileupload")]
        public IHttpActionResult FileUpload()
        {
            // Request is captured into a local so the lambda passed to Task.Run below reads this
            // same message.
            var request = Request;

            // Check if the request contains multipart/form-data.
            if (!request.Content.IsMimeMultipartContent())
            {
                // Only multipart/form-data is accepted; any other content type gets 415.
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
            }

            // The provider writes file parts into storage taken from the recorder file storage
            // instead of onto disk.
            var multipartProvider = new MultipartFormDataStorageProvider(_communicationManager.RecorderFileStorage);

            // The multipart read runs on the thread pool and this thread blocks until it finishes,
            // because the action is synchronous.
            Task.Run(() => request.Content.ReadAsMultipartAsync(multipartProvider)).GetAwaiter().GetResult();

            // Exactly one file part and one form field are required. With zero parts or with two
            // files this check fails.
            if (multipartProvider.StorageData.Count != 1 || multipartProvider.FormData.Count != 1)
            {
                // Storage already handed out for the parts is returned before the 400, so a
                // rejected upload keeps none of it.
                foreach (var entry in multipartProvider.StorageData)
                {
                    _communicationManager.RecorderFileStorage.ReturnStorage(entry);
                }

                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }

            // The single form field holds the JSON with the token and call context.
            var fileUploadModel = Newtonsoft.Json.JsonConvert.DeserializeObject<FileUploadModel>(multipartProvider.FormData[0]);
            var workCommand = new FileUploadCommand(multipartProvider.StorageData.First());
            workCommand.Token = fileUploadModel.Token;
            // Failed streams are keyed by storage id, so the storage id is used to look up an
            // error for this upload.
            var streamName = workCommand.Storage.Id;
            if (multipartProvider.FailedStreams.ContainsKey(streamName))
            {
                // A stream that failed is still sent on as a command; the error code and message
                // go with it instead of ending the request here.
                workCommand.UploadError = multipartProvider.FailedStreams[streamName].Item1;
                workCommand.ErrorMessage = multipartProvider.FailedStreams[streamName].Item2;
            }

            _communicationManager.ProcessCommand(workCommand, fileUploadModel.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the CheckFileOnRecorder command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("checkfileonrecorder")]
        public IHttpActionResult CheckFileOnRecorder([FromBody]CheckFilePresentOnRecorderModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var workCommand = new CheckFilePresentOnRecorderCommand(model.FileId);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the CheckExternalRecorderRegistration command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("checkexternalrecorderregistration")]
        public IHttpActionResult CheckExternalRecorderRegistration([FromBody] CheckExternalRecorderRegistrationModel model)
        {
            // As in the other actions, a null model is answered with 400 before any command is
            // built.
            if (model == null)
            {
                return BadRequest();
            }

            var workCommand = new CheckExternalRecorderRegistrationCommand(model.HardwareId, model.Address);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }
    }
}
