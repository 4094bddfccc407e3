extern alias RecordingServer;
using System;
using VideoOS.Common.Integration.Media;
using VideoOS.Management.Common;
using RecordingServer::VideoOS.Recorder;
using Xunit;

namespace VideoOS.Tests.RecordingServer
{
    public class PrivacyMaskTests
    {
        [Fact]
        public void MotionSearchLeavesOutTheCellsOfAPrivacyMaskThatTheAdministrationWrote()
        {
            // As the administration edits a camera's mask: a solid area left out of motion
            // detection and a blurred one kept in it, saved as the mask's XML.
            var mask = new PrivacyMask(PrivacyMask.GridSize.Grid16X16);
            mask.AddSolidMethod(false, true).AddCell(2, 3);
            mask.AddBlurMethod(true, false, 5).AddCell(4, 5);

            // The recording server reads that XML (through its schema) into its motion search area.
            var area = MotionQueryFactory.GetPrivacyMaskAsGridArea(new PrivacyMaskConfiguration(DateTime.UtcNow, true, mask.ToXml()));

            Assert.Equal(16, area.RegionsXAxis);
            Assert.True(area.IsRegionFilled(2, 3));
            Assert.False(area.IsRegionFilled(4, 5));
        }
    }
}
