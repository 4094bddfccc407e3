using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.Server;
using VideoOS.Management.Server.ConfigurationApi;
using Xunit;

namespace VideoOS.Tests.ManagementServerApp
{
    /// <summary>
    /// The result of a finished move hardware task, as the Configuration API reports it.
    /// </summary>
    public class MoveHardwareResultTests
    {
        [Fact]
        public void AMoveWhoseLicenseWasNotSavedReportsItsWarning()
        {
            // As the move hardware task writes it when the license could not be saved.
            var result = new MoveHardwareTaskResult();
            result.Warnings.Add(new TaskWarning(60326, "VMO60326: The move of Camera 1 completed, but the license might not be saved for the hardware in the database."));
            var task = new Task
            {
                Type = Task.TaskType.MoveHardware,
                AsyncStatus = new AsyncStatus { ExceptionStatus = ExceptionStatus.Succeeded, LastException = result.ToXml() }
            };

            Property warning = Assert.Single(TaskHelperFunctions.CreateTaskResultProperties(null, task));
            Assert.Equal("TaskWarning60326", warning.Key);
            Assert.Equal("The move of the hardware completed, but the license might not be saved for the hardware in the database.", warning.Value);
        }
    }
}
