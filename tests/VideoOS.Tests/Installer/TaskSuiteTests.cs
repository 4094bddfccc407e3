using System.Collections.Generic;
using VideoOS.Installer.Core.Task;
using Xunit;

namespace VideoOS.Tests.Installer
{
    public class TaskSuiteTests
    {
        private class StepTask : Task
        {
            private readonly TaskResult _outcome;
            private readonly List<string> _ran;

            public StepTask(TaskResult outcome, List<string> ran)
            {
                _outcome = outcome;
                _ran = ran;
            }

            protected override void DoRun()
            {
                _ran.Add(_outcome.ToString());
                _result = _outcome;
            }
        }

        [Fact]
        public void FirstFailingTaskEndsTheSuiteAndLaterTasksDoNotRun()
        {
            var ran = new List<string>();
            var suite = new TaskSuite();
            suite.AddTask(new StepTask(TaskResult.Warning, ran));
            suite.AddTask(new StepTask(TaskResult.Error, ran));
            suite.AddTask(new StepTask(TaskResult.Success, ran));

            Assert.Equal(TaskResult.Error, suite.Start());
            Assert.Equal(new[] { "Warning", "Error" }, ran);
        }
    }
}
