using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using Xunit;

namespace VideoOS.Tests.OpticalMediaRecorder
{
	public class RecorderManagerTests
	{
		[Fact]
		public void ExportOnAMachineWithNoOpticalRecorderFindsImapiButNoRecorder()
		{
			// As the client's application controller creates it for the export dialog and jobs.
			var manager = new RecorderManager(NullLogger.Instance);

			Assert.True(manager.IsPrerequisitesSatisfied);
			manager.DetectRecorders();
			Assert.Empty(manager.DetectedRecorders);
			Assert.Null(manager.FindRecorderByDriveLetter("E"));
		}
	}
}
