using System;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Data
{
   /// <summary>
   /// Contains the Direct Speaker Controller logic and error controller code
   /// </summary>
    public class DirectSpeakerControllerExt : DirectSpeakerController, IDirectSpeakerControllerExt
    {
        /// <summary>
        /// Controls what the OutgoingAudioErrorCode is to be set to.
        /// </summary>
        /// <remarks>
        /// This is used for detecting the code indicating back then if something
        /// has gone wrong.
        /// </remarks>
        /// <param name="errorMessage">Error Message to set the OutgoingAudioErrorText according to</param>
        /// <param name="errorCode">Error code to set OutgoingAudioErrorCode to.</param>
        protected override void ShowErrorInISClientCommunicationMessage(string errorMessage, int errorCode)
        {
            // The code is set before the base call, because the base call sets the error text and
            // fires the event, and listeners read the code then.
            OutgoingAudioErrorCode = errorCode;
            base.ShowErrorInISClientCommunicationMessage(errorMessage, errorCode);
        }

        /// <summary>
        /// Controls how the OutgoingAudioErrorText is to be used
        /// </summary>
        /// <remarks>
        /// This is used for detecting what the error is if an error has
        /// occurred.
        /// </remarks>
        /// <param name="value">Value to set the OutgoingAudioErrorText to.</param>
        public override string OutgoingAudioErrorText
        {
            get
            {
                return base.OutgoingAudioErrorText;
            }
            set
            {
                // Clearing the text resets the code to 0, so a success clears any earlier error
                // code.
                if (String.IsNullOrWhiteSpace(value))
                {
                    OutgoingAudioErrorCode = 0; // "Success"
                }
                base.OutgoingAudioErrorText = value;
            }
        }

        /// <summary>
        /// Get/Set the error code value
        /// </summary>
        public int OutgoingAudioErrorCode {get;set;}

        /// <summary>
        /// Used to set the Speaker FQID
        /// </summary>
        public FQID DeviceId { get; set; }

        /// <summary>
        /// Sets up the controller for the speaker to be controlled.
        /// </summary>
        /// <remarks>
        /// The call is synchronous, and blocks until the connection has succeeded or failed. Set the timeout to specify for how long the call is allowed to block.
        /// </remarks>
        /// <param name="speakerFQID">Specifies which speaker to control.</param>
        /// <param name="timeoutMSec">Timeout value in milliseconds (default 10sec, maximum 10sec)</param>
        public override bool Connect(FQID speakerFQID, int timeoutMSec = MaxAllowableTimeOutMSec)
        {
            // Kept as passed in, even if Connect then throws for a null value or refuses because
            // it is busy.
            DeviceId = speakerFQID;
            return base.Connect(speakerFQID, timeoutMSec);
        }
    }
}
