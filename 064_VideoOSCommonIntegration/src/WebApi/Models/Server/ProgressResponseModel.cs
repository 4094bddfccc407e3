using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Progress response model
    /// </summary>
    public class ProgressResponseModel : ResponseModel
    {
        /// <summary>
        /// Current progress
        /// </summary>
        [Required]
        public int Progress { get; set; }
    }
}
