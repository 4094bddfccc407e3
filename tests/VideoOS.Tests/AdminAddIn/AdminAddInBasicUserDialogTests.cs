using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.Client;
using VideoOS.Management.Common;
using VideoOS.Tests.EventServer;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// The dialog that edits a basic user (080), its OK pressed as the user presses it; the error box is closed.
	/// </summary>
	public class AdminAddInBasicUserDialogTests
	{
		[Fact]
		public void PasswordsThatDoNotMatchKeepTheDialogOpenWithNothingOfTheUserSaved()
		{
			var user = new InterfaceFake<IBasicUser>().On("get_Name", a => "operator");
			var app = (App)FormatterServices.GetUninitializedObject(typeof(App));
			app.LogOnUserIdentity = new Identity { Sid = Guid.NewGuid().ToString() };
			using (var dialog = new DialogNewBasicUser(app, user.Object))
			{
				foreach (var field in new[] { Tuple.Create("txtDescription", "night shift"), Tuple.Create("txtPassword", "Secret1"), Tuple.Create("txtRepeatPassword", "Secret2") })
					((TextBox)typeof(DialogNewBasicUser).GetField(field.Item1, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = field.Item2;
				var closer = new Timer { Interval = 100 };
				closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)?.Close();
				closer.Start();
				typeof(DialogNewBasicUser).GetMethod("btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
				closer.Stop();

				Assert.Equal(DialogResult.None, dialog.DialogResult);
				Assert.DoesNotContain(user.Calls, call => call.Key == "Update" || call.Key == "ChangePassword");
			}
		}
	}
}
