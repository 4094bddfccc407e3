/*
 * Runs the tray controller executable's entry point inside the test process. With "-quit" it must
 * set an existing named event, or end quietly when there is none, and open no form either way. A
 * tray form whose setup throws must come back disposed from its constructor instead of propagating
 * the exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Mobile.TrayController.Common;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// The mobile tray controller's start (144): "-quit" asks a running copy to close through the copy's
    /// named event and ends without opening anything; the tray form (187) that a failed setup closes.
    /// </summary>
    public class TrayControllerStartTests
    {
        /// <summary>
        /// The Global\ prefix puts the event in the machine-wide kernel namespace, so the test's
        /// handle and the program's handle reach the same object.
        /// </summary>
        private const string RunningCopyEvent = "Global\\VideoOS.MobileServer.TrayController";

        private static void RunProgram(params string[] args)
        {
            // Loads the executable from the test output folder and invokes its entry point,
            // passing the arguments as its single string[] parameter.
            var program = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoOS.MobileServer.TrayController.exe"));
            program.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void QuitSignalsTheRunningCopyAndEndsWithoutAWindow()
        {
            // Creating the manual-reset event before the run makes it look as if another copy is
            // running. The program must open that event by name and set it.
            using (var runningCopy = new EventWaitHandle(false, EventResetMode.ManualReset, RunningCopyEvent))
            {
                RunProgram("-quit");

                // A zero timeout only samples the event's state, so this is true only if the
                // program set the event before returning.
                Assert.True(runningCopy.WaitOne(0));
            }
            Assert.Empty(Application.OpenForms.Cast<Form>());
        }

        [Fact]
        public void QuitWithNoRunningCopyEndsQuietly()
        {
            // The switch is given in upper case, so this run also checks that it is recognised
            // regardless of case.
            RunProgram("-QUIT");

            // When no event exists, the program must not create one itself.
            Assert.False(EventWaitHandle.TryOpenExisting(RunningCopyEvent, out _));
            Assert.Empty(Application.OpenForms.Cast<Form>());
        }

        private class SetupFailingResources : TrayResources
        {
            /// <summary>
            /// Throwing from this property makes the tray form's setup fail partway, which the last
            /// test relies on.
            /// </summary>
            public override string ExitGracefullyWindowsMessage => throw new InvalidOperationException("no message");
        }

        [Fact]
        public void ATrayFormWhoseSetupFailsIsClosedInsteadOfThrowing()
        {
            var tray = new TrayControllerCommon(new string[0], new SetupFailingResources());

            // The constructor returned normally, so the failure was caught inside and the form
            // disposed of itself.
            Assert.True(tray.IsDisposed);
        }
    }
}
