/*
 * Drives the modal login dialog with a WinForms timer on the test thread. On each tick the timer
 * finds the open forms by type name and advances a small state machine. The steps are: clear the
 * server address and click Connect, read and dismiss the error box, then fill in address, user
 * name and password and connect again. The callback given to UIConnectionInfo records what it was
 * asked to connect with and answers Connect. The assertions check the refusal text against the
 * resource string, that no connect was attempted with an empty address, and the values on both the
 * info and the captured connection.
 */
using System;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using VideoOS.Common;
using VideoOS.Common.Login;
using DialogLoginResult = VideoOS.Common.DialogLoginResult;
using VideoOS.UI.Common.Forms;
using Xunit;

namespace VideoOS.Tests.Forms
{
	public class DialogLoginTests
	{
		[Fact]
		public void EmptyServerAddressIsRefusedAndFilledFieldsComeBack()
		{
			ConnectionInfo signedIn = null;
			// Answering Connect lets the dialog close with DialogResult.OK.
			var info = new UIConnectionInfo(connectionInfo => { signedIn = (ConnectionInfo)connectionInfo; return DialogLoginResult.Connect; });
			info.AuthenticationType = AuthenticationType.Simple;
			string refusal = null;
			bool askedWithEmptyAddress = false;
			int step = 0, ticks = 0;

			// The dialog is modal: a timer on this thread plays the user. Clicks are posted, so the
			// timer keeps running inside the message box that a click opens.
			var user = new Timer { Interval = 100 };
			user.Tick += (sender, e) =>
			{
				// Both forms are looked up again on every tick, since they open and close between
				// ticks.
				Form login = OpenForm("DialogLoginForm"), message = OpenForm("DialogExceptionForm");
				if (step == 0 && login != null && login.Visible)
				{
					step = 1;
					Field(login, "cbServerName").Text = "";
					// BeginInvoke posts the click so the Tick handler returns first. The modal
					// loop the click then enters keeps the timer ticking.
					login.BeginInvoke((Action)(() => ((Button)Field(login, "btnConnect")).PerformClick()));
				}
				else if (step == 1 && message != null && message.Visible)
				{
					step = 2;
					refusal = string.Join("\n", message.Controls.Cast<Control>().Select(c => c.Text));
					// This still being false here shows that the callback was not called before
					// the refusal appeared.
					askedWithEmptyAddress = signedIn != null;
					((Button)message.AcceptButton).PerformClick();
				}
				else if (step == 2 && message == null && login != null)
				{
					step = 3;
					Field(login, "cbServerName").Text = "vms.example.local";
					Field(login, "cbUserName").Text = "operator";
					Field(login, "txtPassword").Text = "s3cret";
					login.BeginInvoke((Action)(() => ((Button)Field(login, "btnConnect")).PerformClick()));
				}
				else if (++ticks > 300)
				{
					message?.Close();
					login?.Close();
				}
			};
			user.Start();
			DialogResult result = new DialogLogin(LoginViewMode.Simple, info, "").Show();
			user.Stop();

			// The URIError string is read from the dialog assembly's resources, so the comparison
			// follows the current culture's text.
			string uriError = new ResourceManager("VideoOS.UI.Common.Forms.Properties.Resources", typeof(DialogLogin).Assembly).GetString("URIError");
			Assert.Contains(uriError, refusal);
			Assert.False(askedWithEmptyAddress);
			Assert.Equal(DialogResult.OK, result);
			// The bare host name is stored as an absolute URI with the http scheme and a trailing
			// slash.
			Assert.Equal(new Uri("http://vms.example.local/"), info.ServerAddress);
			Assert.Equal("operator", info.UserName);
			Assert.Equal("s3cret", info.Password);
			Assert.Equal(info.ServerAddress, signedIn.ServerAddress);
			Assert.Equal("operator", signedIn.UserName);
			Assert.Equal("s3cret", signedIn.Password);
		}

		private static Form OpenForm(string typeName)
		{
			// Returns the first open form whose runtime type name matches, or null when none is
			// open.
			return Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == typeName);
		}

		private static Control Field(Form form, string name)
		{
			// Searches nested controls as well; Single throws unless exactly one control has that
			// name.
			return form.Controls.Find(name, true).Single();
		}
	}
}
