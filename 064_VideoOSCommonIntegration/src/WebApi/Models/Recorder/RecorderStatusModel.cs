/*
 * Result model holding one flag for whether the recorder is running.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class RecorderStatusModel
    {
        public bool IsRunning { get; set; }
    }
}
