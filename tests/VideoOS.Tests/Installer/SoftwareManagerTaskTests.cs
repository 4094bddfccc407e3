/*
 * Tests RuntimeContext, which runs a task and raises RuntimeContextCompleteEvent when it finishes,
 * leaving Result and Status set. RunToEnd subscribes to that event before calling Start, so an
 * early completion is not missed, and waits on a ManualResetEvent for at most 30 seconds.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using VideoOS.SoftwareManager.Core.Manager;
using VideoOS.SoftwareManager.Core.Task;
using Xunit;

namespace VideoOS.Tests.Installer
{
    public class SoftwareManagerTaskTests
    {
        private static RuntimeContext RunToEnd(VideoOS.SoftwareManager.Core.Task.Task task)
        {
            var context = new RuntimeContext(Guid.NewGuid(), task);
            var completed = new ManualResetEvent(false);
            context.RuntimeContextCompleteEvent += c => completed.Set();
            context.Start();
            // A task that never completes fails the test after 30 seconds instead of hanging it.
            Assert.True(completed.WaitOne(TimeSpan.FromSeconds(30)));
            return context;
        }

        [Fact]
        public void RuntimeContextRunsTaskOnItsThreadAndReportsSuccess()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var context = RunToEnd(new Win32FileWriteTask("<Command>EXECUTE</Command>", file));

                Assert.Equal(TaskResult.Success, context.Result);
                Assert.Equal(TaskStatus.Completed, context.Status);
                // The file holds exactly the given text, with nothing added before or after it.
                Assert.Equal("<Command>EXECUTE</Command>", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FailingStepEndsTaskInErrorWithItsException()
        {
            // The random folder is never created, so the path cannot exist.
            var missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "setup.exe");

            var context = RunToEnd(new Win32FileExistsTask(new VideoOS.SoftwareManager.Core.Host.Credentials(), missing));

            Assert.Equal(TaskResult.Error, context.Result);
            var error = Assert.IsType<Win32Exception>(context.Task.LastError);
            // The Win32 error code must equal the task's own file-not-found constant.
            Assert.Equal(Win32FileExistsTask.ERROR_FILE_NOT_FOUND, error.NativeErrorCode);
        }
    }
}
