/*
 * Base for the create-directory, directory query and drive query responses, holding the operation,
 * a status marked Required and a message.
 */
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ServerFileSystemResponseModel : ResponseModel
    {
        public ServerFileSystemOperationDto Operation { get; set; }
        [Required]
        public ServerFileSystemResponseStatusDto Status { get; set; }
        public string Message { get; set; }
    }
}
