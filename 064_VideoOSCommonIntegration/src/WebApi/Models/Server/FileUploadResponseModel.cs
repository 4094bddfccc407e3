/*
 * Returns a storage id string; Required rejects it when null or empty.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class FileUploadResponseModel : ResponseModel
    {
        [Required]
        public string StorageId { get; set; }
    }
}
