using System;
using System.ServiceModel;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Base class for a web service. Provides basic exception handling.
    /// </summary>
    abstract class WebServiceBase
    {
        /// <summary>
        /// Wraps an exception in a fault. Override
        /// the method in child classes to expand
        /// exception handling.
        /// </summary>
        /// <param name="ex">The exception to handle.</param>
        /// <returns>A fault from provided exception.</returns>
        protected virtual FaultException<ExceptionDetail> HandleException(Exception ex)
        {
            // The fault code is the short type name of the exception, for example
            // "ArgumentException", so clients can branch on it.
            var exceptionDetail = new ExceptionDetail(ex);

            var faultCode = new FaultCode(ex.GetType().Name);

            var faultEx = new FaultException<ExceptionDetail>(exceptionDetail, exceptionDetail.Message, faultCode);

            return faultEx;
        }
    }
}
