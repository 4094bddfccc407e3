/*
 * Hosts a WPF alarms-and-events view inside a Windows Forms options page. The constructor wraps
 * the view, bound to the given view model, in an ElementHost that fills the control, and Close
 * disposes that host.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.Platform.Admin;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
	internal class AlarmsAndEventsOptionsDialogControl : ToolsOptionsDialogUserControl
	{
		private ElementHost _alarmsAndEventsViewHost;
		private System.ComponentModel.IContainer components = null;

		public AlarmsAndEventsOptionsDialogControl(AlarmsAndEventsViewModel viewModel)
		{
			InitializeComponent();
			BackColor = System.Drawing.Color.Transparent;

			_alarmsAndEventsViewHost = new ElementHost();
			_alarmsAndEventsViewHost.Parent = this;
			_alarmsAndEventsViewHost.Dock = DockStyle.Fill;
			var view = new AlarmsAndEventsView(viewModel);
			_alarmsAndEventsViewHost.Child = view;

			Controls.Add(_alarmsAndEventsViewHost);
		}

		/// <summary>
		/// Disposing the host releases the WPF view, and nulling the field makes later Close calls
		/// do nothing.
		/// </summary>
		public override void Close()
		{
			if (_alarmsAndEventsViewHost != null)
			{
				_alarmsAndEventsViewHost.Dispose();
				_alarmsAndEventsViewHost = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "AlarmsAndEventsOptionsDialogControl";
			this.Size = new System.Drawing.Size(640, 440);
			this.ResumeLayout(false);
		}
	}
}
