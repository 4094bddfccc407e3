/*
 * Adds nothing to the file system response, so only its type marks a create-directory result.
 */
#pragma warning disable CS1591 // no documentation available, no plans to document

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ServerFileSystemResponseCreateDirectoryModel : ServerFileSystemResponseModel
    {
    }
#pragma warning restore CS1591
}
