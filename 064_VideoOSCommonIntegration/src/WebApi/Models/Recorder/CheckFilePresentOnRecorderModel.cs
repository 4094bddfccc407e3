/*
 * Request model that names one file by a required string id, with the inherited call context and
 * token.
 */
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class CheckFilePresentOnRecorderModel : CommandModelBase
    {
        [Required]
        public string FileId { get; set; }
    }
}
