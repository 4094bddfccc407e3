using System;
using System.Collections.Generic;

namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// Exception thrown when a service could not find its registered ServiceUrls.
    /// </summary>
    public class NoRegisteredServiceUrlsFoundException : Base.ServiceChannelException
    {
        ///<inheritdoc/>
        public NoRegisteredServiceUrlsFoundException() { }

        ///<inheritdoc/>
        public NoRegisteredServiceUrlsFoundException(string message) : base(message) { }

        ///<inheritdoc/>
        public NoRegisteredServiceUrlsFoundException(int errorCode) : base(errorCode) { }

        ///<inheritdoc/>
        public NoRegisteredServiceUrlsFoundException(int errorCode, string message) : base(errorCode, message) { }

        ///<inheritdoc/>
        public NoRegisteredServiceUrlsFoundException(int errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
    }

    /// <summary>
    /// Exception thrown when a service could not find a valid ServiceUrl.
    /// </summary>
    public class NoValidRegisteredServiceUrlsFoundException : Base.ServiceChannelException
    {
        ///<inheritdoc/>
        public NoValidRegisteredServiceUrlsFoundException() { }

        ///<inheritdoc/>
        public NoValidRegisteredServiceUrlsFoundException(string message) : base(message) { }

        ///<inheritdoc/>
        public NoValidRegisteredServiceUrlsFoundException(int errorCode) : base(errorCode) { }

        ///<inheritdoc/>
        public NoValidRegisteredServiceUrlsFoundException(int errorCode, string message) : base(errorCode, message) { }

        ///<inheritdoc/>
        public NoValidRegisteredServiceUrlsFoundException(int errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
    }

    /// <summary>
    /// Defines a server Error Instance
    /// </summary>
    public class ServerError
    {
        /// <summary>
        /// The server error number
        /// </summary>
        public int ErrorNumber { get; private set; }

        /// <summary>
        /// The server error description
        /// </summary>
        public string ErrorDescription { get; private set; }

        /// <summary>
        /// Create a server Error instance
        /// </summary>
        /// <param name="errorNumber">The server error number</param>
        /// <param name="errorDescription">The server error description</param>
        public ServerError(int errorNumber, string errorDescription)
        {
            ErrorNumber = errorNumber;
            ErrorDescription = errorDescription;
        }
    }

    /// <summary>
    /// Defines the EventArgs that will be passed along with the ServerErrorOccured Event
    /// </summary>
    public class ServerErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates the kind of operation that is performed on which an error occurred e.g. SetTimeRange
        /// </summary>
        public string ErrorContext { get; private set; }

        /// <summary>
        /// A string describing the operation e.g. Connect
        /// </summary>
        public string OperationName { get; private set; }

        /// <summary>
        /// This property indicates the success or failure of the ServerOperation.
        /// </summary>
        public OperationStatus OperationStatus { get; private set; }

        /// <summary>
        /// This property contains a list of any errors, which have occurred on the last ServerOperation.
        /// </summary>
        public List<ServerError> Errors { get; private set; }

        /// <summary>
        /// This property will have the value true if any of the occurred errors contain Error 163 = Session Not Found.
        /// </summary>
        public bool SessionNotFoundErrorOccurred { get; internal set; }

        /// <summary>
        /// This property will have the value true if any of the occurred errors contain either of the
        /// Errors 201 = Base Access Denied or 202 = Media Access Denied.
        /// </summary>
        public bool AccessDeniedErrorOccurred { get; internal set; }

        /// <summary>
        /// Create the ServerInfo structure used at the occurrence of a ServerError event.
        /// </summary>
        /// <param name="errorContext">Indicates the kind of operation that is performed on which an error occurred e.g. SetTimeRange</param>
        /// <param name="operationName">A string describing the operation e.g. Connect</param>
        /// <param name="operationStatus">This property indicates the success or failure of the ServerOperation.</param>
        /// <param name="errors">This property contains a list of any errors, which have occurred on the last ServerOperation</param>
        public ServerErrorEventArgs(string errorContext,
                                    string operationName,
                                    OperationStatus operationStatus,
                                    List<ServerError> errors)
        {
            // The constructor stores the arguments as given, with no null checks; Errors keeps the
            // caller's list itself, so later changes to that list show through this property.
            ErrorContext = errorContext;
            OperationName = operationName;
            OperationStatus = operationStatus;
            Errors = errors;
            // Both flags start false and can only be set by code in this assembly after
            // construction, so a handler sees true only when that code has set them.
            SessionNotFoundErrorOccurred = false;
            AccessDeniedErrorOccurred = false;
        }
    }

    /// <summary>
    /// Defines the parameters sent with Client Error Events
    /// </summary>
    public class ClientErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a description of the context from which the error occurred, e.g. "ConnectToServerOperation".
        /// </summary>
        public string ErrorContext { get; private set; }

        /// <summary>
        /// Gets the exception, which the error is based on. The exception contains an appropriate message and stack trace.
        /// </summary>
        public Exception ClientException { get; private set; }

        /// <summary>
        /// Create the ClientErrorEventArgs, which contains the Error Context and the Client Exception
        /// </summary>
        /// <param name="errorContext">The Error Context</param>
        /// <param name="clientException">The Client Exception</param>
        public ClientErrorEventArgs(string errorContext, Exception clientException)
        {
            // Both values are stored without null checks, so handlers should allow for a null
            // ErrorContext or ClientException.
            ErrorContext = errorContext;
            ClientException = clientException;
        }
    }

    /// <summary>
    /// Defines the parameters sent with the MessagesReceived Event
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Contains the MessageLst with all new messages of the MessageGroup, which contains 1 or more messages
        /// </summary>
        public List<Message> MessagesReceived { get; private set; }

        /// <summary>
        /// Create the MessageReceivedEventArgs instance
        /// </summary>
        /// <param name="messagesReceived">Contains the MessageLst with all new messages of the MessageGroup, which contains 1 or more messages</param>
        public MessageReceivedEventArgs(List<Message> messagesReceived)
        {
            // The list is kept by reference rather than copied; the summary promises one or more
            // messages, but this constructor does not check for null or empty.
            MessagesReceived = messagesReceived;
        }
    }

    /// <summary>
    /// Defines the parameters sent with Client MsgChkStateChanged Events
    /// </summary>
    public class MsgChkStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new state for the MsgChk
        /// </summary>
        public MsgChkStateEnum NewState { get; private set; }

        /// <summary>
        /// Gets the old state for the MsgChk before changed
        /// </summary>
        public MsgChkStateEnum OldState { get; private set; }

        /// <summary>
        /// Create the MsgChkStateChangedEventArgs instance
        /// </summary>
        /// <param name="oldState">The old state for the MsgChk</param>
        /// <param name="newState">The new state for the MsgChk</param>
        public MsgChkStateChangedEventArgs(MsgChkStateEnum oldState,MsgChkStateEnum newState)
        {
            // The states are stored exactly as passed, so nothing here guarantees OldState and
            // NewState differ.
            OldState = oldState;
            NewState = newState;
        }
    }
}
