using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Utility class to wrap exceptions in order to forward more details about exceptions to clients
    /// </summary>
    /// <remarks>
    /// This class is intentionally internal, so not to be used accidentally. 
    /// Be careful as it may expose to clients more details than expected.
    /// </remarks>
    internal class ServerExceptionUtilities
	{
		/// <summary>
		/// Create the wcf exception exposing the details of the given exception.
		/// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns>a FaultException containing exception details</returns>
        public static FaultException LogException(Exception ex)
		{
			var service = ex as VmoServiceException;
			// VmoServiceException is checked first so typed errors keep their message parameters
			// and error id. Otherwise a message starting "VMO" plus digits, a colon and a space is
			// treated as a VMO error. Singleline lets the message run over several lines. Anything
			// else becomes a plain ExceptionDetail fault.
			return (service != null) ? CreateException(service) : Regex.Match(ex.Message, @"^VMO(?<Number>\d+):\s(?<Message>.*)", RegexOptions.Compiled | RegexOptions.Singleline).Success ? CreateVmoException(ex) : CreateException(ex);
		}

        /// <summary>
        /// Create a wcf exception exposing the details about .net exceptions
        /// </summary>
		/// <param name="ex">The exception.</param>
        /// <returns>a fault exception with details</returns>
        private static FaultException<ExceptionDetail> CreateException(Exception ex)
        {            
            var detail = new ExceptionDetail(ex);
            // The fault code holds the short type name only, without namespace, e.g.
            // "InvalidOperationException".
            var code = new FaultCode(ex.GetType().Name);
            return new FaultException<ExceptionDetail>(detail, detail.Message, code);
        }

        /// <summary>
        /// Create a wcf exception exposing the details about logical server errors
        /// </summary>
		/// <param name="ex">The exception.</param>
        /// <returns>a fault exception with details</returns>
        private static FaultException<VMOExceptionDetail> CreateException(VmoServiceException ex)
        {
            // The error id comes from the exception itself, not from parsing its message text.
            var detail = new VMOExceptionDetail(ex, ex.MessageParameters.Values) { VMOErrorId = ex.GetVMOErrorId() };
            var code = new FaultCode(ex.GetType().Name);
            return new FaultException<VMOExceptionDetail>(detail, detail.Message, code);
        }

        /// <summary>
        /// Create a guessed vmo wcf exception exposing the details about logical server errors
        /// thrown from inner components
        /// </summary>
        private static FaultException<VMOExceptionDetail> CreateVmoException(Exception ex)
        {
            var parameterList = new List<MessageParameter>();
            // The error id is the text before the first colon, which the pattern has already
            // checked to be "VMO" plus digits: "VMO42: Not found" gives "VMO42". The message
            // parameters cannot be recovered, so the list is empty.
            var detail = new VMOExceptionDetail(ex, parameterList) { VMOErrorId = ex.Message.Split(':')[0] };
            var code = new FaultCode(ex.GetType().Name);
            return new FaultException<VMOExceptionDetail>(detail, detail.Message, code);
        }
    }
}
