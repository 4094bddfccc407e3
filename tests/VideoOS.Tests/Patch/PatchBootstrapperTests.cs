/*
 * Runs SilentBootstrapperEventController against a bootstrapper application whose engine only
 * records calls, and raises detect and plan events by hand. The constructor resets the static exit
 * code and previous bundle tag, wires the recording engine into the application through
 * reflection, collects error messages and attaches the controller. ApplicationService holds its
 * state statically, so every test depends on that reset happening first. Each test then reads back
 * the event's result, ApplicationService's exit code and tag, and the engine calls in order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Calbevia.Patch.Bootstrapper.ManagedApplication.EventControllers;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace VideoOS.Tests.Patch
{
    /// <summary>
    /// The WiX 3 patch bootstrapper (284) with its silent controller: Burn is not here, so a
    /// recording engine stands behind the BootstrapperCore Engine, and the test raises the events
    /// that Burn would.
    /// </summary>
    public class PatchBootstrapperTests
    {
        /// <summary>
        /// Holds the engine calls the controller makes, in the order they were made.
        /// </summary>
        private readonly RecordingEngine _engine = new RecordingEngine();
        private readonly TestBootstrapperApplication _application = new TestBootstrapperApplication();
        private readonly SilentBootstrapperEventController _controller = new SilentBootstrapperEventController();
        /// <summary>
        /// Collects every message raised through OnCommonErrorMessage.
        /// </summary>
        private readonly List<string> _messages = new List<string>();

        public PatchBootstrapperTests()
        {
            // xUnit creates a new instance for each test, so this resets ApplicationService's
            // static state before every test.
            ApplicationService.SetExitCode(0);
            ApplicationService.PreviousBundleTag = string.Empty;
            // Engine is built through its non-public constructor, wrapped around the recording
            // engine.
            var engine = (Engine)Activator.CreateInstance(typeof(Engine), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { _engine }, null);
            // Set through reflection, so the controller's calls on the application's engine land
            // in _engine.
            typeof(BootstrapperApplication).GetProperty("Engine").SetValue(_application, engine);
            _controller.OnCommonErrorMessage += (sender, message) => _messages.Add(message);
            // Attach subscribes the controller to the application, so the Raise calls below reach
            // it.
            _controller.Attach(_application);
        }

        [Fact]
        public void ASilentRunStartsWithDetection()
        {
            // A silent start asks the engine only to detect.
            _controller.StartEngine();

            Assert.Equal(new[] { "Detect" }, _engine.Calls);
        }

        [Fact]
        public void ANewerInstalledVersionCancelsWithExitCodeTwo()
        {
            // Per the test name, a related bundle whose operation is Downgrade stands for a newer
            // installed version.
            var e = new DetectRelatedBundleEventArgs("{B1}", RelationType.Upgrade, "tag", true, 0x0019000100000000, RelatedOperation.Downgrade);

            _application.Raise(e);

            // The controller cancels, sets exit code 2 and raises one message.
            Assert.Equal(Result.Cancel, e.Result);
            Assert.Equal(2, ApplicationService.ExitCode);
            Assert.Contains("is already installed", Assert.Single(_messages));
        }

        [Fact]
        public void AFailedPlanSetsTheExitCodeAndASuccessfulOneApplies()
        {
            // A failed plan status of -5 becomes the exit code and nothing is applied; a status of
            // 0 leads straight to Apply.
            _application.Raise(new PlanCompleteEventArgs(-5));
            Assert.Equal(-5, ApplicationService.ExitCode);
            Assert.Empty(_engine.Calls);

            _application.Raise(new PlanCompleteEventArgs(0));
            Assert.Equal(new[] { "Apply" }, _engine.Calls);
        }

        [Fact]
        public void APreviousPatchThatCannotBeRemovedStopsBeforePlanning()
        {
            // A MajorUpgrade of a related bundle stores that bundle's id as the previous bundle
            // tag.
            _application.Raise(new DetectRelatedBundleEventArgs("{B0}", RelationType.Upgrade, "tag", true, 0x0018000100000000, RelatedOperation.MajorUpgrade));
            Assert.Equal("{B0}", ApplicationService.PreviousBundleTag);

            // iisreset and msiexec are not here, so both removal steps report 1603.
            _application.Raise(new PlanCompleteEventArgs(0));

            // The removal fails, so one message is raised, the exit code is 1603 and Apply is
            // never called.
            Assert.Equal("Elevated permissions are required to remove previous patch!", Assert.Single(_messages));
            Assert.Equal(1603, ApplicationService.ExitCode);
            Assert.Empty(_engine.Calls);
        }

        /// <summary>
        /// Exposes the protected event raisers so a test can fire the events an engine would; Run
        /// does nothing.
        /// </summary>
        private sealed class TestBootstrapperApplication : BootstrapperApplication
        {
            protected override void Run()
            {
            }

            public void Raise(DetectRelatedBundleEventArgs e) => OnDetectRelatedBundle(e);

            public void Raise(PlanCompleteEventArgs e) => OnPlanComplete(e);
        }

        /// <summary>Records the engine calls that the controllers make.</summary>
        private sealed class RecordingEngine : IBootstrapperEngine
        {
            /// <summary>
            /// Each entry is the method name, with the plan action or exit code appended when one
            /// is passed.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();

            public void Detect(IntPtr hwndParent) => Calls.Add("Detect");
            public void Plan(LaunchAction action) => Calls.Add("Plan " + action);
            public void Apply(IntPtr hwndParent) => Calls.Add("Apply");
            public void Log(LogLevel level, string wzMessage) { }
            public void Quit(int dwExitCode) => Calls.Add("Quit " + dwExitCode);
            /// <summary>
            /// The queries answer with zeros or -1 and the setters do nothing, so only Detect,
            /// Plan, Apply and Quit leave a trace.
            /// </summary>
            public void GetPackageCount(out int pcPackages) => pcPackages = 0;
            public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return -1; }
            public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) => -1;
            public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return -1; }
            public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => 0;
            public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => 0;
            public void EvaluateCondition(string wzCondition, out bool pf) => pf = false;
            public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => pnResult = 0;
            public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => pnResult = 0;
            public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
            public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
            public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
            public void SetVariableNumeric(string wzVariable, long llValue) { }
            public void SetVariableString(string wzVariable, IntPtr wzValue) { }
            public void SetVariableVersion(string wzVariable, long qwValue) { }
            public void CloseSplashScreen() { }
            public int Elevate(IntPtr hwndParent) => 0;
            public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
        }
    }
}
