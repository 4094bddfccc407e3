using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;

namespace VideoOS.RemoteClient.Application.Data.Retrievals
{
    /// <summary>
    /// HasReason is always false and UpdateError does nothing, so the failure text passed to the
    /// constructor is the only error content this carries.
    /// </summary>
    internal class RetrievalErrorInformation : IErrorInformation
    {
        private string _failureText;

        /// <summary>
        /// This information doesn't have a reason.
        /// </summary>
        public bool HasReason => false;

        /// <summary>
        /// The error message.
        /// </summary>
        public string FailureText => _failureText;

        /// <summary>
        /// The id used to get the text for the error message.
        /// </summary>
        public string MessageId => "C4BB0AE9-CA2F-450E-8D89-FE96D6475453";

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="errorNumber">NA</param>
        /// <param name="subErrorNumber">NA</param>
        public void UpdateError(int errorNumber, int subErrorNumber)
        {
            // Not used.
        }


        /// <summary>
        /// Initialize a new instance with the supplied parameters.
        /// </summary>
        public RetrievalErrorInformation(string failureText)
        {
            _failureText = failureText;
        }
    }
}
