/*
 * Shows a topmost fixed dialog with a progress bar, a message label and a cancel button, whose
 * availability is switched by resizing the form between two fixed heights. Progress arrives in two
 * ways: Set(int) jumps to an absolute value and records it as an offset, and Set(nowLeft, max)
 * then spreads the rest of the bar above that offset over the items still left. Each method that
 * changes the controls re-posts itself with BeginInvoke when called off the UI thread, so worker
 * threads never wait for the UI. A cancel click is only recorded, and callers must poll
 * IsCancelPressed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Util {
	public class Progress : System.Windows.Forms.Form {

		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonCancel;

		private int cancelHeight = 185;
		private int noCancelHeight = 128;

		private bool allowCancelButton = false;
		private bool cancelPressed = false;

		private int offset = 0;
		private System.ComponentModel.Container components = null;

		public Progress() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			progressBar1.Value = 1;
			progressBar1.Step  = 5;
			Height = noCancelHeight;
			buttonCancel.Focus();
			// Whenever the cancel button loses focus, focus is pulled back to it.
			buttonCancel.LostFocus += new EventHandler (LostFocusHandler);
		}

		public bool AllowCancelButton {
			get { return allowCancelButton; }
			set { 
				allowCancelButton = value; 
				if (allowCancelButton)
				{
					Height = cancelHeight; 
				} 
				else 
				{
					Height = noCancelHeight;
				}
				}
		}

		public bool IsCancelPressed {
			get { return cancelPressed; }
		}

		internal delegate void IntParmDelegate(int p);

		public void Set(int newVal) {
			if (InvokeRequired)
				BeginInvoke(new IntParmDelegate(Set), new object[] {newVal});
			else
			{
				// An out-of-range value is clamped to Maximum, not to the nearest bound, so -5
				// shows a full bar.
				if (newVal < progressBar1.Minimum || newVal > progressBar1.Maximum ) newVal = progressBar1.Maximum;
				progressBar1.Value = newVal;
				// The value is remembered as the base that the two-argument Set scales from.
				offset = newVal;
			}
		}

		public string Message {
			set { label1.Text = value;} 
		}

		internal delegate void SetDelegate(int left, int max);

		public void Set(int nowLeft, int max) {
			if (InvokeRequired)
				BeginInvoke(new SetDelegate(Set), new object[] {nowLeft, max});
			else
			{
				// Zero items left or a zero total counts as finished and fills the bar. This also
				// keeps max away from the division below.
				if (nowLeft == 0 || max == 0) 
				{
					progressBar1.Maximum = 100;
					progressBar1.Value = 100;
					return;
				}

				// Example: with offset 20, max 10 and nowLeft 4, the result is 20 + 6*80/10 = 68.
				// At nowLeft 0 it would reach 100.
				int newVal = offset + (max - nowLeft)*(100-offset)/max;
				if (newVal < progressBar1.Minimum || newVal > progressBar1.Maximum ) newVal = progressBar1.Maximum;
				progressBar1.Value = newVal;
			}
		}

		internal void Hide()
		{
			if (InvokeRequired)
				BeginInvoke(new VoidFunctionDelegate (Hide), null);
			else
				base.Hide();
		}

		internal void Show()
		{
			if (InvokeRequired)
				BeginInvoke(new VoidFunctionDelegate (Show), null);
			else
				base.Show();
		}

		internal void Invalidate()
		{
			if (InvokeRequired)
				BeginInvoke(new VoidFunctionDelegate (Invalidate), null);
			else
				base.Invalidate();
		}

		internal void Refresh()
		{
			if (InvokeRequired)
				BeginInvoke(new VoidFunctionDelegate (Refresh), null);
			else
				base.Refresh();
		}

		/// <summary>
		/// Like Hide, Show, Invalidate and Refresh above, this hides the Form member rather than
		/// overriding it. Only calls made through a Progress reference go through this marshalling.
		/// </summary>
		internal new void Close()
		{
			if (InvokeRequired)
				BeginInvoke(new VoidFunctionDelegate (Close), null);
			else
				base.Close();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Step = 5;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.clickCancel);
			// 
			// Progress
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Progress";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void clickCancel (object sender, EventArgs e)
		{
			// Clicks are ignored unless AllowCancelButton is true.
			if (allowCancelButton) cancelPressed = true;
		}

		private void LostFocusHandler (object sender, EventArgs e)
		{
			buttonCancel.Focus();
		}
	}
}
