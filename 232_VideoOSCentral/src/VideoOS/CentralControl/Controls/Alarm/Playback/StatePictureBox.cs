/*
 * Picture box that acts as an image button, swapping between plain, hover and pressed images on
 * mouse events. Callers set the three images, and the plain one is shown first if nothing is
 * displayed yet.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.CentralControl.Controls.Alarm.Playback
{
	public class StatePictureBox : PictureBox
	{
		private Image _planeImage;
		private Image _activeImage;
		private Image _mouseOverImage;
		private System.ComponentModel.IContainer components;

		public StatePictureBox()
		{
			InitializeComponent();
		}

		#region PublicProperties

		public Image PlaneImage
		{
			set 
			{
				_planeImage = value;

				// Only the first plain image assigned is shown straight away, so later sets do not
				// replace an image already chosen by the mouse state.
				if (Image == null)
				{
					Image = _planeImage;
				}
			}
			get
			{
				return _planeImage;
			}
		}

		public Image ActiveImage
		{
			set
			{
				_activeImage = value;
			}
			get 
			{
				return _activeImage;
			}
		}

		public Image MouseOverImage
		{
			set
			{
				 _mouseOverImage = value;
			}
			get
			{
				return _mouseOverImage;
			}
		}


		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MouseEnter += new System.EventHandler(this.StatePictureBox_MouseEnter);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.StatePictureBox_MouseUp);
			this.MouseLeave += new System.EventHandler(this.StatePictureBox_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StatePictureBox_MouseDown);
		}
		#endregion

	
		#region Private methods

		private void StatePictureBox_MouseEnter(object sender, System.EventArgs e)
		{
			Image = MouseOverImage;
		}

		private void StatePictureBox_MouseLeave(object sender, System.EventArgs e)
		{
			Image = PlaneImage;
		}

		private void StatePictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Image = ActiveImage;
		}

		private void StatePictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// On release inside the control's bounds the hover image returns. On release outside,
			// or exactly on the left or top edge, the plain image is shown.
			if (e.X > 0 && e.X < Width && e.Y > 0 && e.Y < Height)
			{
				Image = MouseOverImage;
			}
			else
			{
				Image = PlaneImage;
			}
		}

		#endregion
	}
}
