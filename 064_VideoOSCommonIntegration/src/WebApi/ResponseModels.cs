using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Generic bool response model.
    /// </summary>
    public class BoolResponseModel : ResponseModel
    {
        /// <summary>
        /// Request result.
        /// </summary>
        [Required]
        public bool Value { get; set; }
    }

    /// <summary>
    /// Generic server error response model, with error code.
    /// </summary>
    public class ErrorResponseModel : ResponseModel
    {
        /// <summary>
        /// Error code.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Error message.
        /// </summary>
        [Required]
        public string Message { get; set; }
    }

    /// <summary>
    /// Generic server exception response model.
    /// </summary>
    public class ExceptionResponseModel : ResponseModel
    {
        /// <summary>
        /// Exception details.
        /// </summary>
        [Required]
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Generic server response model.
    /// </summary>
    public class ResponseModel
    {
        /// <summary>
        /// Currently active server token.
        /// </summary>
        [RequiredNonemptyGuid]
        public Guid Token { get; set; }
    }

    /// <summary>
    /// Generic server warning response model.
    /// </summary>
    public class WarningResponseModel : ResponseModel
    {
        /// <summary>
        /// Warning message.
        /// </summary>
        [Required]
        public string Message { get; set; }
    }
}
