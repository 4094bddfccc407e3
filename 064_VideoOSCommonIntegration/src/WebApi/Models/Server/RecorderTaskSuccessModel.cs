/*
 * Carries the result text of a successful recorder task.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class RecorderTaskSuccessModel
    {
        public string Result { get; set; }
    }
}
