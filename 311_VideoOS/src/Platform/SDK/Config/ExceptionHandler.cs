/*
 * Turns exceptions from remote calls into the DRARIVEL exception types, testing the exception type
 * in order. WCF faults carrying ExceptionDetail go to DecodeWCFException, which copies numeric
 * fault codes onto a CommunicationDRARIVELException. Web and message-security errors are checked
 * for an HTTP 401 or a failed transport status, WCF negotiation and access-denied errors map
 * straight to not authorized, and anything left is wrapped generically.
 */
#pragma warning disable CS1591

using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Security;

namespace VideoOS.Platform.SDK.Config
{

    internal static class ExceptionHandler
    {
        /// <summary>
        /// Maps remote errors to DRARIVEL exceptions. Unauthorized HTTP answers and WCF security
        /// failures become NotAuthorizedDRARIVELException; everything else is wrapped as DRARIVELException
        /// with the message kept.
        /// </summary>
        public static DRARIVELException HandleException(Exception ex)
        {
            if (ex is FaultException<ExceptionDetail> faultException)
            {
                return DecodeWCFException(faultException);
            }
            else if (ex is WebException)
            {
                // A WebException carrying a 401 maps to not authorized. Any other non-Success
                // status becomes a CommunicationDRARIVELException naming the status, and only a
                // Success status falls through to the generic wrapper.
                var httpWebResponse = (ex as WebException).Response as HttpWebResponse;

                if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return new NotAuthorizedDRARIVELException("User cannot be authorized", ex);
                }

                if ((ex as WebException).Status != WebExceptionStatus.Success)//Command Server does not answer
                {
                    return new CommunicationDRARIVELException("Server unreachable. Reason: " + (ex as WebException).Status, ex);
                }
            }
            else if (ex is MessageSecurityException)
            {
                // Only a message-security error wrapping a 401 web response is treated as not
                // authorized; all others fall through to the generic wrapper.
                var webException = ex.InnerException as WebException;
                if (webException != null)
                {
                    var httpWebResponse = webException.Response as HttpWebResponse;
                    if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return new NotAuthorizedDRARIVELException("User cannot be authorized", ex);
                    }
                }
            }
            else if (ex is SecurityNegotiationException || ex is SecurityAccessDeniedException)
            {
                // SecurityNegotiationException is the one to be thrown by the .Net WCF framework at this point
                return new NotAuthorizedDRARIVELException("User cannot be authorized", ex);
            }

            return new DRARIVELException("Internal error - " + ex.Message, ex);
        }

        #region Private methods

        /// <summary>
        /// Numeric fault code names become ErrorNumber and SubErrorNumber; for example, code 17
        /// with subcode 3 sets 17 and 3. Non-numeric names leave them unset, and the subcode is
        /// read only when the main code is numeric.
        /// </summary>
        private static CommunicationDRARIVELException DecodeWCFException(FaultException<ExceptionDetail> faultException)
        {
            var result = new CommunicationDRARIVELException(faultException.Message, faultException);
            try
            {
                int int32;
                if (faultException.Code != null)
                    if (faultException.Code != null)
                        if (int.TryParse(faultException.Code.Name, out int32))
                        {
                            result.ErrorNumber = int32;

                            if (faultException.Code.SubCode != null)
                                if (int.TryParse(faultException.Code.SubCode.Name, out int32))
                                {
                                    result.SubErrorNumber = int32;
                                }
                        }
            }
            catch (Exception)
            {
                // vendor not using the VMS standard for exception codes
            }
            result.FormatExtraMessage();
            return result;
        }

        #endregion
    }
}
