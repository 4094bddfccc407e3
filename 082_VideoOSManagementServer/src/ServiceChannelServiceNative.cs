/*
 * Prepares the service context for the native service channel and turns error lists into exception
 * error items. InitiateServiceContext creates the context with trusted client authentication and
 * then copies the application's message-log flag into it. If either step throws, the exception is
 * logged with the calling method's name and returned as a failed status instead of propagating.
 */
using System;
using System.Collections.Generic;
using VideoOS.SCH.Base;
using VideoOS.SCH.Services;
using VideoOS.SCH.Services.Business.Components;
using VideoOS.SCH.Services.Business.Definitions.Custom;
using VideoOS.SCH.Services.Business.Definitions.Custom.Contracts;

namespace VideoOS.Management.Server
{
    internal class ServiceChannelServiceNative : ServiceChannelService
    {
        #region private methods

        #region Conversion & Creation
        /// <summary>
        /// Copies each business error's number and description into a new exception error item, one
        /// for one and in input order. An empty sequence yields an empty list.
        /// </summary>
        protected static List<ServiceChannelException.ErrorItem> ConvertToExceptionErrors(IEnumerable<VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem> busErrors)
        {
            List<ServiceChannelException.ErrorItem> excErrors = new List<ServiceChannelException.ErrorItem>();

            foreach (VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem busError in busErrors)
            {
                excErrors.Add(new ServiceChannelException.ErrorItem(busError.ErrorNumber, busError.ErrorDescription));
            }

            return excErrors;
        }

        /// <summary>
        /// Does the same mapping as the business overload, but from contract-layer error items, so
        /// callers holding either error type get the same exception item list.
        /// </summary>
        protected static List<ServiceChannelException.ErrorItem> ConvertToExceptionErrors(IEnumerable<VideoOS.Management.Server.ErrorItem> contractErrors)
        {
            List<ServiceChannelException.ErrorItem> excErrors = new List<ServiceChannelException.ErrorItem>();

            foreach (VideoOS.Management.Server.ErrorItem errItem1 in contractErrors)
            {
                excErrors.Add(new ServiceChannelException.ErrorItem(errItem1.ErrorNumber, errItem1.ErrorDescription));
            }

            return excErrors;
        }


        #endregion

        /// <summary>
        /// Returns null when the context was created and configured, so null means success.
        /// Otherwise it returns a failed status carrying code -200003 and the exception message.
        /// </summary>
        protected override OperationStatus InitiateServiceContext()
        {
            OperationStatus contractStatus = null;

            try
            {
                // Create service context
                ServiceContext.Create(false, ClientAuthenticationType.Trusted, "", "", new TextLogger("ServiceChannel"), Application.GetMessageLogFileName(), 1);
                ServiceContext.Current.MessageLogEnabled = Application.MessageLogEnabled;
            }
            catch (Exception ex)
            {
                Logger txtLogger = new TextLogger("ServiceChannel");

                txtLogger.Log(ex, "Exception occurred during service initiation [Authorisation + ServiceContext.Create()] in " + GetCallingMethodName(), LogType.Error);

                contractStatus = CreateContractStatus(-200003, ex.Message, OperationStatusEnum.Failed);
            }

            return contractStatus;
        }
        #endregion
    }
}
