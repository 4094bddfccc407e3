/*
 * Pairs an info type string with its data string, both free text.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class UpdateRecorderStatusDataModel
    {
        public string InfoType { get; set; }
        public string Data { get; set; }
    }
}
