/*
 * Contract for reading and writing the enabled flag and sending schedule.
 */
namespace VideoOS.CUDAPlugin
{
    public interface IConfiguration
    {
        bool Enabled { get; set; }
        CUDASendingInformation SendingInformation { get; set; }
    }
}
