namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Immutable outcome of a command. When the single-argument constructor is used, ErrorMessage
    /// is empty, not null.
    /// </summary>
    public sealed class ACCommandResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACCommandResult"/> class,
        /// indicating that the command is successfully sent to an ACServer.
        /// </summary>
        /// <param name="executed">If set to <c>true</c> the ACCommand was executed.</param>
        public ACCommandResult(bool executed)
            : this(executed, string.Empty)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACCommandResult"/> class,
        /// indicating that the command was not sent to an ACServer.
        /// </summary>
        /// <param name="executed">If set to <c>true</c> the ACCommand was executed.</param>
        /// <param name="errorMessage">The error message.</param>
        public ACCommandResult(bool executed, string errorMessage)
        {
            // Executed and the error message are independent values; no combination of them is
            // checked or rejected.
            this.Executed = executed;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets a value indicating whether the ACCommand was executed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if executed; otherwise, <c>false</c>.
        /// </value>
        public bool Executed { get; private set; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        public string ErrorMessage { get; private set; }
    }
}
