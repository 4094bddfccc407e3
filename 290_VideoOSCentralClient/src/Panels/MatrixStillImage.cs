using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.Client.Panels
{
	/// <summary>
	/// A video destination (matrix monitor) of the matrix control: still images of the cameras that
	/// its windows show. The matrix control polls it: refresh() marks the windows that want a new
	/// image (the panel is open and a camera is known for the window), and setImage shows what the
	/// server sent, greyed when the image is old.
	/// </summary>
	public class MatrixStillImage : PanelControlFormBase
	{
		private const int Windows = 1;
		private readonly PictureBox[] _windows = new PictureBox[Windows];
		private VideoDestinationDetail _videoDestination;

		/// <summary>
		/// The camera (its id, as the image request takes it) that each window shows; null when
		/// none is known.
		/// </summary>
		public string[] cameraGuid = new string[Windows];

		/// <summary>
		/// The windows that want a new image, as the last refresh() found them.
		/// </summary>
		public bool[] needImage = new bool[Windows];

		public MatrixStillImage()
		{
			for (int i = 0; i < Windows; i++)
			{
				_windows[i] = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
				_contentsPanelInFrame.Controls.Add(_windows[i]);
			}
		}

		public int WindowCount
		{
			get { return Windows; }
		}

		/// <summary>
		/// The destination that the panel shows; its name is the caption.
		/// </summary>
		public VideoDestinationDetail videoDestination
		{
			get { return _videoDestination; }
			set
			{
				_videoDestination = value;
				if (InvokeRequired)
					BeginInvoke(new MethodInvoker(delegate { Caption = value.name; }));
				else
					Caption = value.name;
			}
		}

		public void refresh()
		{
			for (int i = 0; i < Windows; i++)
				needImage[i] = _videoDestination != null && !Collapsed && cameraGuid[i] != null;
		}

		/// <summary>
		/// Shows the image file that the server sent for window ix.
		/// </summary>
		public void setImage(int ix, string fileName, bool oldImage)
		{
			if (ix < 0 || ix >= Windows || !File.Exists(fileName))
				return;
			Image image;
			using (Image file = Image.FromFile(fileName))
			{
				image = new Bitmap(file);
			}
			if (oldImage)
			{
				using (Graphics g = Graphics.FromImage(image))
				using (Brush grey = new SolidBrush(Color.FromArgb(128, Color.Gray)))
					g.FillRectangle(grey, 0, 0, image.Width, image.Height);
			}
			Image previous = _windows[ix].Image;
			_windows[ix].Image = image;
			if (previous != null)
				previous.Dispose();
		}
	}
}
