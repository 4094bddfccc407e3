/*
 * Extends the file system response with an array of drive strings.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ServerFileSystemResponseQueryDrivesModel : ServerFileSystemResponseModel
    {
        public string[] Drives { get; set; }
    }
}
