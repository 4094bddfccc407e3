/*
 * Windows Forms content holder for the video wall plugin, built on ContentHolderFormBase; it opts
 * out of the default dragging cursors and disposes its designer component container along with
 * itself.
 */
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.VideoWall
{
	public class VideoWallContentHolderForm : ContentHolderFormBase
	{
		private System.ComponentModel.IContainer components;

		public VideoWallContentHolderForm()
		{
			InitializeComponent();
		}
		public override bool UseDefaultDraggingCursors
		{
			get { return false; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "VideoWallContentHolderForm";
		}
	}
}
