using System;
using System.Runtime.Serialization;
using System.ServiceProcess;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// RecordingServerServiceController related exceptions
    /// </summary>
    [Serializable()]
    public class RecordingServerServiceControllerExceptions : AdministrationSubsystemException
    {
        /// <summary>
        /// Holds the specific error code set by the factory methods; stays 0 for instances built
        /// through the public constructors.
        /// </summary>
        private int errorCode = 0;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The code reported is whatever the factory method assigned, so each factory must set
            // errorCode after construction.
            get { return errorCode; }
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerServiceControllerExceptions"/> instance.
        /// </summary>
        public RecordingServerServiceControllerExceptions()
        {
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerServiceControllerExceptions"/> instance.
        /// </summary>
        /// <param name="message">The message.</param>
        public RecordingServerServiceControllerExceptions(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerServiceControllerExceptions"/> instance.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public RecordingServerServiceControllerExceptions(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerServiceControllerExceptions"/> instance.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected RecordingServerServiceControllerExceptions(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key is prefixed with the runtime type name, so it must match the key written in
            // GetObjectData; a derived type reads and writes under its own name.
            errorCode = info.GetInt32(this.GetType().Name + "errorCode");
        }

        /// <summary>
        /// Called to get the data actually serialized for this exception object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The null check comes before the base call because AddValue on a null info would fail
            // first.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Written under the same type-name-prefixed key the serialization constructor reads
            // back; renaming the class changes the key.
            info.AddValue(this.GetType().Name + "errorCode", errorCode);

            // The base data is added after this field, so both the base state and errorCode travel
            // with the exception.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerServiceControllerExceptions"/> instance.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="status">The service status.</param>
        internal static RecordingServerServiceControllerExceptions CreateOperationCommandException(RecordingServerServiceController.ServiceControllerOpr operation, ServiceControllerStatus status)
        {
            // The message is formatted with the invariant culture from localized text; unknown
            // operations or statuses format as empty strings.
            RecordingServerServiceControllerExceptions exception = new RecordingServerServiceControllerExceptions(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO61022, GetOperationText(operation), GetServiceControllerStatusText(status)));

            // Set after construction because errorCode is private and no constructor takes it; it
            // must agree with the VMO61022 resource used for the message.
            exception.errorCode = 61022;
            // Parameter index 0 pairs with the operation text in the message; the resource name is
            // built from the enum name, so renaming an enum member needs a matching resource.
            exception.MessageParameters.Add(0, new MessageParameter(0, "ServiceControllerOperation", operation.ToString()) { Localizable = true, ResourceName = "RecordingServerServiceControllerExceptions_Operation_" + operation.ToString() });
            // Index 1 carries the status, with its resource name built from the
            // ServiceControllerStatus member name.
            exception.MessageParameters.Add(1, new MessageParameter(1, "ServiceControllerStatus", status.ToString()) { Localizable = true, ResourceName = "RecordingServerServiceControllerExceptions_Status_" + status.ToString() });

            return exception;
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerServiceControllerExceptions"/> instance.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        internal static RecordingServerServiceControllerExceptions CreateServiceNotAvailableException(Exception innerException)
        {
            RecordingServerServiceControllerExceptions exception = new RecordingServerServiceControllerExceptions(Server.Properties.VmoResources.VMO61023, innerException);
            exception.errorCode = 61023;
            return exception;
        }

        /// <summary>
        /// Wraps a failure to change service state; the code 61024 matches the VMO61024 message.
        /// </summary>
        internal static RecordingServerServiceControllerExceptions CreateSetStateFailedException(Exception innerException)
        {
            RecordingServerServiceControllerExceptions exception = new RecordingServerServiceControllerExceptions(Server.Properties.VmoResources.VMO61024, innerException);
            exception.errorCode = 61024;
            return exception;
        }

        /// <summary>
        /// Returns an empty string for operations without a resource, so the message still formats.
        /// </summary>
        private static string GetOperationText(RecordingServerServiceController.ServiceControllerOpr operation)
        {
            switch (operation)
            {
                case RecordingServerServiceController.ServiceControllerOpr.Start:
                    return Server.Properties.Resources.StartOperation;
                case RecordingServerServiceController.ServiceControllerOpr.Stop:
                    return Server.Properties.Resources.StopOperation;
                case RecordingServerServiceController.ServiceControllerOpr.Pause:
                    return Server.Properties.Resources.PauseOperation;
                case RecordingServerServiceController.ServiceControllerOpr.Resume:
                    return Server.Properties.Resources.ResumeOperation;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns an empty string for statuses not listed, so the message still formats.
        /// </summary>
        private static string GetServiceControllerStatusText(ServiceControllerStatus status)
        {
            switch (status)
            {
                case ServiceControllerStatus.ContinuePending:
                    return Server.Properties.Resources.ContinuePendingStatus;
                case ServiceControllerStatus.Paused:
                    return Server.Properties.Resources.PausedStatus;
                case ServiceControllerStatus.PausePending:
                    return Server.Properties.Resources.PausePendingStatus;
                case ServiceControllerStatus.Running:
                    return Server.Properties.Resources.RunningStatus;
                case ServiceControllerStatus.StartPending:
                    return Server.Properties.Resources.StartPendingStatus;
                case ServiceControllerStatus.Stopped:
                    return Server.Properties.Resources.StoppedStatus;
                case ServiceControllerStatus.StopPending:
                    return Server.Properties.Resources.StopPendingStatus;
                default:
                    return "";
            }
        }
    }

}
