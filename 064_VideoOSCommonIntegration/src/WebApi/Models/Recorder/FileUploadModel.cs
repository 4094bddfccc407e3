/*
 * Request model that adds nothing to the inherited call context and token.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class FileUploadModel : CommandModelBase
    {
    }
}
