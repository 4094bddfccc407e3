/*
 * Describes a failed recorder task by description, exception message and whether the failure is
 * fatal.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class RecorderTaskFailedModel
    {
        public string Description { get; set; }
        public bool IsFatal { get; set; }
        public string ExceptionMessage { get; set; }
    }
}
