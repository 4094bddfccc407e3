namespace VideoOS.Event.PlatformPlugin.Client.AlarmView.Dialogs
{
	partial class AlarmDataEditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmDataEditorForm));
			this.SuspendLayout();
			// 
			// AlarmDataEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "AlarmDataEditorForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlarmDataEditorForm_FormClosing);
			this.Shown += new System.EventHandler(this.AlarmDataEditorForm_Shown);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
