namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors {
    using System;
    using System.Threading;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.Log;
    using Server.Interfaces;

    /// <summary>
    ///     Implements the <see cref="IAsyncResult" /> interface
    /// </summary>
    /// <seealso cref="System.IAsyncResult" />
    internal class CommandAsyncResult : CommandAsyncResultBase {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CommandAsyncResult" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public CommandAsyncResult(IConnection connection) : base(connection) {
        }
    }

    /// <summary>
    ///     Implements the <see cref="IAsyncResult" /> interface
    /// </summary>
    /// <seealso cref="System.IAsyncResult" />
    /// <seealso cref="IErrorResult" />
    internal class CommandAsyncResultBase : IAsyncResult, IErrorResult {
        /// <summary>
        /// A manual reset event releases every waiter once, and any later wait returns at once.
        /// </summary>
        private readonly ManualResetEvent _resetEvent;

        /// <summary>
        ///     Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public IConnection Connection { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CommandAsyncResultBase" /> class.
        /// </summary>
        /// <param name="iConnection">The connection.</param>
        public CommandAsyncResultBase(IConnection iConnection) {
            Connection = iConnection;
            // Starts as Error, so a result read before ProcessResult never looks successful.
            Result = Command.CommandResultTypes.ResultError;
            IsCompleted = false;
            CompletedSynchronously = false;
            AsyncState = null;
            // Created unsignalled to match IsCompleted being false.
            _resetEvent = new ManualResetEvent(IsCompleted);
        }

        #region IAsyncResult Members

        /// <summary>
        ///     Gets a user-defined object that qualifies or contains information about an asynchronous operation.
        /// </summary>
        /// <returns>
        ///     A user-defined object that qualifies or contains information about an asynchronous operation.
        /// </returns>
        public object AsyncState { get; private set; }

        /// <summary>
        ///     Gets a <see cref="T:System.Threading.WaitHandle" /> that is used to wait for an asynchronous operation to
        ///     complete.
        /// </summary>
        /// <returns>
        ///     A <see cref="T:System.Threading.WaitHandle" /> that is used to wait for an asynchronous operation to
        ///     complete.
        /// </returns>
        public WaitHandle AsyncWaitHandle {
            get { return _resetEvent; }
        }

        /// <summary>
        ///     Gets an indication of whether the asynchronous operation completed synchronously.
        /// </summary>
        /// <returns>
        ///     true if the asynchronous operation completed synchronously; otherwise, false.
        /// </returns>
        public bool CompletedSynchronously { get; private set; }

        /// <summary>
        ///     Gets an indication whether the asynchronous operation has completed.
        /// </summary>
        /// <returns>
        ///     true if the operation is complete; otherwise, false.
        /// </returns>
        public bool IsCompleted { get; private set; }

        #endregion

        #region IErrorResult Members

        /// <summary>
        ///     Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public Command.CommandResultTypes Result { get; private set; }

        /// <summary>
        ///     Gets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get; private set; }

        /// <summary>
        ///     Gets the error description.
        /// </summary>
        /// <value>The error description.</value>
        public ErrorCodes ErrorCode { get; private set; }

        #endregion

        /// <summary>
        ///     Called when [error].
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        /// <returns>BaseCommandResponse.</returns>
        public virtual BaseCommandResponse OnError(Command request, Command response) {
            // Hook for failed replies. It returns an untyped response unless overridden.
            return new BaseCommandResponse(response);
        }

        /// <summary>
        ///     Called when [command].
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        /// <returns>BaseCommandResponse.</returns>
        public virtual BaseCommandResponse OnCommand(Command request, Command response) {
            // Hook for successful replies. Subclasses override it to build a typed response.
            return new BaseCommandResponse(response);
        }

        /// <summary>
        ///     Processes the result.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="request">The request.</param>
        /// <param name="onSuccess">The on success.</param>
        /// <param name="onFail">The on fail.</param>
        public void ProcessResult(CommunicationEntry response, CommunicationEntry request,
            OnResponse<BaseCommandResponse> onSuccess, OnResponse<BaseCommandResponse> onFail) {
            // Status and error are copied first so callbacks and BaseCommandResponse.Get can see
            // them.
            Result = response.Command.GetCommandResultType();
            ErrorMessage = response.Command.ErrorString;
            ErrorCode = response.Command.GetErrorCode();

            //callback and send response
            var callback = onSuccess;
            var assignCommand = new Func<Command, Command, BaseCommandResponse>(OnCommand);
            BaseCommandResponse res = null;
            // Any result other than Success goes to onFail and OnError.
            if (Result != Command.CommandResultTypes.ResultOk) {
                callback = onFail;
                assignCommand = OnError;
            }

            try {
                // try to parse all response parameters, so that we detect syntax errors
                response.Command.ConvertToDictionary();
                res = assignCommand(request.Command, response.Command);
            }
            catch (Exception e) {
                Logger.Instance.Log(LogContent.Error, "CommandAsyncResult.ProcessResult", e.Message, null);

                // A parse or hook failure turns even a success into an error. The failure response
                // is then built from this object's own error fields.
                Result = Command.CommandResultTypes.ResultError;
                ErrorMessage = "Wrong Server Response !";
                callback = onFail;
                res = BaseCommandResponse.Get(this, this);
            }

            // The callback runs before completion is signalled. If the callback throws,
            // AsyncState, IsCompleted and the wait handle are never set.
            callback?.Invoke(res);

            // AsyncState holds the response and is set before IsCompleted, so completion is never
            // seen without it.
            AsyncState = res;
            IsCompleted = true;
            _resetEvent.Set();
        }
    }
}
