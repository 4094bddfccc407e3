using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Surveillance server error. 
    /// </summary>
    public class ServerError
    {
        /// <summary>
        /// Error number returned by the server web service.
        /// </summary>
        public int ErrorNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// Error description returned by the server web service.
        /// </summary>
        public string ErrorDescription
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates an instance of an error object returned by the server web service.
        /// </summary>
        /// <param name="errorNumber">Error number returned by the server web service.</param>
        /// <param name="errorDescription">Error description.</param>
        public ServerError(int errorNumber, string errorDescription)
        {
            ErrorNumber = errorNumber;
            ErrorDescription = errorDescription;
        }
    }

    /// <summary>
    /// Event args for {@link ActionErrorEvent}.
    /// </summary>
    public class ServerErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Context in which error was received.
        /// </summary>
        public string ErrorContext
        {
            get;
            private set;
        }

        /// <summary>
        /// Name of the operation that triggered the error.
        /// </summary>
        public string OperationName
        {
            get;
            private set;
        }

        /// <summary>
        /// Result of the operation
        /// </summary>
        public OperationStatus OperationStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// List of errors.
        /// </summary>
        public List<ServerError> Errors
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only within this assembly after construction; always false when the args are first
        /// created.
        /// </summary>
        public bool SessionNotFoundErrorOccurred
        {
            get;
            internal set;
        }

        public bool AccessDeniedErrorOccurred
        {
            get;
            internal set;
        }

        /// <summary>
        /// The errors list is stored as given, not copied, so later changes to the caller's list
        /// show through Errors. Both error flags start false.
        /// </summary>
        public ServerErrorEventArgs(string errorContext, string operationName, OperationStatus operationStatus, List<ServerError> errors)
        {
            ErrorContext = errorContext;
            OperationName = operationName;
            OperationStatus = operationStatus;
            Errors = errors;
            SessionNotFoundErrorOccurred = false;
            AccessDeniedErrorOccurred = false;
        }
    }

    /// <summary>
    /// Event args for an exception raised on the client side rather than an error reported by the
    /// server.
    /// </summary>
    public class ClientErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Context in which exception occured
        /// </summary>
        public string ErrorContext
        {
            get;
            private set;
        }

        /// <summary>
        /// Exception that occured on the client
        /// </summary>
        public Exception ClientException
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates an instance of client error event argiment object.
        /// </summary>
        /// <param name="errorContext">Error context.</param>
        /// <param name="clientException">Exception that occured on the client.</param>
        public ClientErrorEventArgs(string errorContext, Exception clientException)
        {
            // The exception is stored as given; nothing here checks it for null.
            ErrorContext = errorContext;
            ClientException = clientException;
        }
    }

    /// <summary>
    /// Event args for {@link MessageReceivedEvent}.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// List of messages received.
        /// </summary>
        public List<Message> MessagesReceived
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates an instance of an event args object for message received event.
        /// </summary>
        /// <param name="messagesReceived">List of messages received.</param>
        public MessageReceivedEventArgs(List<Message> messagesReceived)
        {
            // The list is kept by reference, so handlers and the raiser share the same instance.
            MessagesReceived = messagesReceived;
        }
    }

    /// <summary>
    /// Event args for {@link MsgChkStateChangedEvent}.
    /// </summary>
    public class MsgChkStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new state.
        /// </summary>
        public MsgChkStateEnum NewState
        {
            get;
            private set;
        }

        /// <summary>
        /// The old state.
        /// </summary>
        public MsgChkStateEnum OldState
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates an instance of the message checking state change event args.
        /// </summary>
        /// <param name="oldState">Old state of the message checker.</param>
        /// <param name="newState">New state of the message checker.</param>
        public MsgChkStateChangedEventArgs(MsgChkStateEnum oldState, MsgChkStateEnum newState)
        {
            // Holding both the old and new state lets handlers react to a particular transition,
            // not only the state reached.
            OldState = oldState;
            NewState = newState;
        }
    }
}
