/*
 * Dialog that edits one video destination. setDetail fills the text boxes from a
 * VideoDestinationDetail, and getDetail builds a new one from them. Only the name is required:
 * Accept refuses to close while it is blank, and every other field is passed on as text without
 * checks.
 */
using System.Windows.Forms;
using System;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Dialogs.Config.General
{
	/// <summary>
	/// A video destination (a matrix monitor that live video is sent to): its name, address,
	/// port, password, frame rate, resolution and hot key.
	/// </summary>
	public class MatrixForm : EditForm
	{
		/// <summary>
		/// The engine keeps destination names to 100 characters.
		/// </summary>
		private const int NameMaxLength = 100;
		/// <summary>
		/// A new destination gets a fresh id; setDetail replaces it when an existing destination is
		/// edited, so getDetail returns that destination's id.
		/// </summary>
		private Guid id = Guid.NewGuid();
		private readonly TextBox name = NewTextBox("");
		private readonly TextBox address = NewTextBox("");
		private readonly TextBox port = NewTextBox("");
		private readonly TextBox password = NewTextBox("");
		private readonly TextBox frameRate = NewTextBox("");
		private readonly TextBox resolution = NewTextBox("");
		private readonly TextBox hotKey = NewTextBox("");

		public MatrixForm(SharedGUIdata sharedGUIdata) : base("Destination")
		{
			name.MaxLength = NameMaxLength;
			password.UseSystemPasswordChar = true;
			AddRow("Name", name);
			AddRow("Address", address);
			AddRow("Port", port);
			AddRow("Password", password);
			AddRow("Frame rate", frameRate);
			AddRow("Resolution", resolution);
			AddRow("Hot key", hotKey);
		}

		public void setDetail(VideoDestinationDetail detail)
		{
			id = detail.id;
			name.Text = detail.name;
			address.Text = detail.address;
			port.Text = detail.port;
			password.Text = detail.password;
			frameRate.Text = detail.frameRate;
			resolution.Text = detail.resolution;
			hotKey.Text = detail.hotKey;
		}

		public VideoDestinationDetail getDetail()
		{
			// Every field is trimmed except the password, so leading or trailing spaces in the
			// password are kept.
			return new VideoDestinationDetail(id, name.Text.Trim(), address.Text.Trim(), port.Text.Trim(), password.Text,
				frameRate.Text.Trim(), resolution.Text.Trim(), hotKey.Text.Trim());
		}

		protected override bool Accept()
		{
			// Rejects a name that is empty or only spaces. No other field is checked.
			return name.Text.Trim() != "";
		}
	}
}
