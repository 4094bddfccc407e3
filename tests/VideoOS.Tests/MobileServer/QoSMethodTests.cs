/*
 * Checks the simple and the resampling QoS methods that QoSMethodFactory builds. Each test feeds
 * in requested values, steps quality down and up, and reads the current values back. A method
 * keeps per-parameter state across calls, so the order of OnNewParam, ActOnDowngrade, ActOnUpgrade
 * and Update in each test is part of what is checked.
 */
extern alias MobileServer;

using Xunit;
using ParamType = MobileServer::VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker.ParamType;
using QoSMethodFactory = MobileServer::VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker.QoSMethodFactory;
using ResamplingTagWrapper = MobileServer::VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker.ResamplingTagWrapper;

namespace VideoOS.Tests.MobileServer
{
    /// <summary>
    /// The steps a video channel's QoS tracker takes on its stream: down when frames drop, back up when they
    /// flow, within what the client asked for and the server's limits.
    /// </summary>
    public class QoSMethodTests
    {
        [Fact]
        public void DowngradesLowerQualityBeforeFrameRateAndARollbackUndoesTheLastUpgrade()
        {
            var method = QoSMethodFactory.CreateSimple();
            // The requested values come in first, quality 80 and 16 fps; the later steps move
            // between these and the floors.
            method.OnNewParam(ParamType.JpegQuality, 80);
            method.OnNewParam(ParamType.FPS, 16);

            // The first downgrade takes quality from 80 to 40 and leaves the frame rate at 16.
            method.ActOnDowngrade(false);
            Assert.Equal(40, method.GetCurrentValue(ParamType.JpegQuality));
            Assert.Equal(16, method.GetCurrentValue(ParamType.FPS));

            // Ten more downgrades bring the method to its critical state, with the frame rate at
            // its floor of 1.
            for (var i = 0; i < 10; i++)
                method.ActOnDowngrade(false);
            Assert.True(method.IsCriticalQuality());
            Assert.Equal(1, method.GetCurrentValue(ParamType.FPS));

            // One upgrade lifts fps from 1 to 2, and a downgrade with true takes it back to 1, so
            // the request of 16 is still unmatched.
            method.ActOnUpgrade();
            Assert.Equal(2, method.GetCurrentValue(ParamType.FPS));
            method.ActOnDowngrade(true);
            Assert.Equal(1, method.GetCurrentValue(ParamType.FPS));
            Assert.False(method.RequestedQualityMatched());
        }

        [Fact]
        public void ALoweredLimitCapsTheFrameRateAndAResetReturnsToTheRequestWithinIt()
        {
            var method = QoSMethodFactory.CreateSimple();
            method.OnNewParam(ParamType.FPS, 25);
            method.ActOnDowngrade(false);
            method.ActOnDowngrade(false);

            // The server limit on fps drops to 10 after two downgrades from a request of 25.
            method.GetQualityParam(ParamType.FPS).MaxValue = 10;
            // Update without reset reports no change. With reset it returns true and sets fps to
            // the request clamped to the limit, so 25 becomes 10 and counts as matched.
            Assert.False(method.Update(false));
            Assert.True(method.Update(true));
            Assert.Equal(10, method.GetCurrentValue(ParamType.FPS));
            Assert.True(method.RequestedQualityMatched());
        }

        [Fact]
        public void BasicResamplingStepsByHalvingThePictureDownToAQuarter()
        {
            // With both flags false the tags use basic resampling; a request for 0.6 maps to the
            // step 0.5.
            var tags = new ResamplingTagWrapper(false, false);
            var method = QoSMethodFactory.CreateResamplingSupported(tags);

            Assert.Equal(0.5, tags.GetRealValue(tags.GetQoSValue(0.6)));
            // Five downgrades stop at a factor of 0.25, and the original value maps to tag 1.
            for (var i = 0; i < 5; i++)
                method.ActOnDowngrade(false);
            Assert.Equal(0.25, tags.GetRealValue(method.GetCurrentValue(ParamType.ResamplingFactor)));
            Assert.Equal(1u, tags.GetResamplingTag(tags.OriginalValue));
        }
    }
}
