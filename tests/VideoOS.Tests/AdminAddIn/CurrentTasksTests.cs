using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Administration.AddIn;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// The current tasks page (080), filled as the server pages fill it from the tasks that the server lists.
	/// </summary>
	public class CurrentTasksTests
	{
		private sealed class CurrentTasks : UserControlCurrentTasks
		{
			private readonly AsyncTask[] _tasks;

			public CurrentTasks(params AsyncTask[] tasks)
			{
				_tasks = tasks;
				UpdateTaskInfo();
			}

			protected override IEnumerable<AsyncTask> LoadTasksFromServer() => _tasks;
		}

		[Fact]
		public void ARunningTaskGetsARowWithItsProgress()
		{
			// A task as the VMO client reads it from the server's keys and values.
			object properties = typeof(AsyncTask).Assembly.GetType("VideoOS.Management.VmoClient.VmoPropertyCollection")
				.GetMethod("FromKeyAndValueArray", BindingFlags.Static | BindingFlags.NonPublic)
				.Invoke(null, new object[] { new[] {
					new KeyAndValue { Key = "PercentCompleted", Value = "45" },
					new KeyAndValue { Key = "Status", Value = "InProgress" },
					new KeyAndValue { Key = "StartTime", Value = DateTime.UtcNow },
					new KeyAndValue { Key = "EndTime", Value = DateTime.MaxValue } } });
			var task = (AsyncTask)Activator.CreateInstance(typeof(AddIdpAdminTask), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { "1", properties, null }, null);

			using (var page = new CurrentTasks(task))
			{
				var row = Assert.Single(page.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>());
				Assert.Equal("Progress 45%", row.Cells[4].Value);
			}
		}
	}
}
