#pragma warning disable CS3016 // Type arguments used for a serializable generic class must be marked CLSCompliant.
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Reflection;
    using System.Security.Authentication.ExtendedProtection;
    using System.ServiceModel.Channels;
    using System.Xml.Serialization;
    using System.IO;
    using VideoOS.Common.Integration.Configuration;

    using System.Linq;
    using VideoOS.SCH.Base;
    using VideoOS.SCH.Services;
    using VideoOS.SCH.Services.Business;
    using VideoOS.SCH.Services.Business.Definitions.Custom;
    using VideoOS.SCH.Services.Business.Definitions.Custom.Contracts;
    using VideoOS.SCH.Services.Business.Definitions.Entity.Contracts;
    using VideoOS.SCH.Services.Business.Definitions.Service;
    using VideoOS.SCH.Services.Business.Definitions.Service.Contracts;
    using VideoOS.SCH.Services.Exceptions.BusinessExceptions;


    /// <summary>
    /// Base for services that must set up a ServiceContext per call and report failures as an
    /// OperationStatus instead of throwing.
    /// </summary>
    internal abstract class ServiceChannelService : GeminiWebServiceBase
    {
        #region ErrorHandling

        /// <summary>
        /// Helper method. Log the exception and add error.
        /// </summary>
        /// <param name="ex">The exception type</param>
        /// <param name="exceptionContext">the local context where exception occurred</param>
        protected static void AddErrAndLogBusinessException(Exception ex, string exceptionContext)
        {
            // Uses ServiceContext.Current, so it needs a context set up earlier by
            // InitiateServiceContext.
            ServiceContext.Current.AddErrAndLog(ex, "Exception occurred while executing the " + exceptionContext + " business logic", LogType.Error);
        }

        /// <summary>
        /// Helper method. Log the exception and add error.
        /// Exception is logged and error added.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <remarks> Use calling method to obtain context of exception.</remarks>
        protected static void AddErrAndLogBusinessException(Exception ex)
        {
            // Frame depth assumes this overload is called straight from the failing business
            // method. Going through another helper would log that helper's name.
            AddErrAndLogBusinessException(ex, GetCallingMethodName());
        }

        #endregion

        #region Helper methods


        /// <summary>
        /// Helper method. Returns the name of current method.
        /// </summary>
        /// <returns>Name of current method.</returns>
        protected static string GetMethodName()
        {
            // Frame 1 is the caller of this method. Inlining by the JIT can shift frames and give
            // a different name.
            return new System.Diagnostics.StackFrame(1).GetMethod().Name;
        }

         /// <summary>
        /// Helper method. Returns the name of calling method
        /// </summary>
        /// <returns>Name of method higher up in call stack</returns>
        protected static string GetCallingMethodName()
        {
            // Frame 2 skips this method and its direct caller, giving the caller's caller.
            return new System.Diagnostics.StackFrame(2).GetMethod().Name;
        }

        /// <summary>
        /// Helper method. Recompiles multiple ErrorItems into an array of corresponding Contract-items
        /// </summary>
        /// <param name="busErrors">Error items too compile into contract items</param>
        /// <returns>Array of contract items corresponding to error item list</returns>
        protected static VideoOS.Management.Server.ErrorItem[] ConvertToContractErrors(
            IEnumerable<VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem> busErrors)
        {
            var errors = new List<VideoOS.Management.Server.ErrorItem>();
            // Each error's description goes through ErrorUtil.GetErrorDescription with its number,
            // so the result may differ from the business text. The output keeps the input order.
            foreach (var busError in busErrors)
            {
                var error = new VideoOS.Management.Server.ErrorItem
                {
                    ErrorNumber = busError.ErrorNumber,
                    ErrorDescription = ErrorUtil.GetErrorDescription(busError.ErrorNumber,busError.ErrorDescription)
                };
                errors.Add(error);
            }
            return errors.ToArray();
        }

        /// <summary>
        /// Helper method. Recompiles one ErrorItem into an array of corresponding contract item. 
        /// </summary>
        /// <param name="errNumber">Error number to compile into the contact item</param>
        /// <param name="errDescription">Error description to be compiled into the contracts item</param>
        /// <returns>Array with one contract item corresponding to input</returns>
        protected static VideoOS.Management.Server.ErrorItem[] CreateContractErrors(int errNumber, string errDescription)
        {
            var error = new VideoOS.Management.Server.ErrorItem
            {
                ErrorNumber = errNumber,
                ErrorDescription = ErrorUtil.GetErrorDescription(errNumber,errDescription)
            };
            return new[] { error };
        }

        /// <summary>
        /// Helper method. Recompiles multiple ErrorItems into an array of corresponding Contract-items and wraps in OperationStatus
        /// </summary>
        /// <param name="busErrors">Error items too compile into contract items</param>
        /// <param name="statusCode">Status of service operation on result object of operation</param>
        /// <returns>OperationStatus-object with contract items and status corresponding to the list of error items</returns>
        protected static OperationStatus CreateContractStatus(
            IEnumerable<VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem> busErrors, OperationStatusEnum statusCode)
        {
            var contractStatus = new OperationStatus
                {
                    Errors = ConvertToContractErrors(busErrors),
                    Status = statusCode
                };
            return contractStatus;
        }

        /// <summary>
        /// Helper method. Recompiles one ErrorItem into an array of corresponding contract item and  wraps in an OperationStatus. 
        /// </summary>
        /// <param name="errorNumber">Error number to compile into the contact item</param>
        /// <param name="errorDescription">Error description to be compiled into the contracts item</param>
        /// <param name="statusCode">Status of service operation on result object of operation</param>
        /// <returns>OperationStatus object corresponding to input</returns>
        protected static OperationStatus CreateContractStatus(int errorNumber, string errorDescription, OperationStatusEnum statusCode)
        {
            var contractStatus = new OperationStatus
                {
                    Errors = CreateContractErrors(errorNumber, errorDescription),
                    Status = statusCode
                };
            return contractStatus;
        }

        #endregion

        #region Service Base interface
        /// <summary>
        /// Initiates the service context.
        /// </summary>
        /// <returns><c>null</c> if the service context was successfully initiated; otherwise, a failure status.</returns>
        protected virtual OperationStatus InitiateServiceContext()
        {
            OperationStatus status;
            try
            {
                // The context is made with fixed settings for management client certificate access
                // and empty name strings.
                ServiceContext.Create(false, ClientAuthenticationType.ManagementClientCert, "", "", new TextLogger("ServiceChannel"), VideoOS.SCH.Services.Business.Components.Application.GetMessageLogFileName(), 1);
                ServiceContext.Current.MessageLogEnabled = VideoOS.SCH.Services.Business.Components.Application.MessageLogEnabled;
                status = null;
            }
            catch (Exception ex)
            {
                var logger = new TextLogger("ServiceChannel");
                // A new logger is made here because the context, and its logger, may not exist
                // after Create failed.
                logger.Log(ex, "Exception occurred during service initiation [Authorisation + ServiceContext.Create()] in " + GetCallingMethodName(), LogType.Error);

                // Every set-up failure is reported under the one error number -200003 with the
                // exception message.
                status = CreateContractStatus(-200003, ex.Message, OperationStatusEnum.Failed);
            }
            return status;
        }

        #endregion
    }
}
