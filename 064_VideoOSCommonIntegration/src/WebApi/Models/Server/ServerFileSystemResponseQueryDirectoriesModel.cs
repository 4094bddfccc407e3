/*
 * Extends the file system response with an array of directory strings.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ServerFileSystemResponseQueryDirectoriesModel : ServerFileSystemResponseModel
    {
        public string[] Directories { get; set; }
    }
}
