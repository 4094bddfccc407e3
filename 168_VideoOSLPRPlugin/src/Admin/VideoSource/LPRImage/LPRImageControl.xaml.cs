/*
 * Shows a bitmap, optionally with inverted colours, under a mask editor and a character overlay,
 * and passes their settings straight through to those child controls. Setting Image or InvertImage
 * rebuilds the displayed bitmap and resizes the control to fit within ImageMaxWidth and
 * ImageMaxHeight at the image's aspect ratio, so those limits must be set before the image. The
 * mouse wheel zooms by growing a grid with negative margins around the pointer. Mask changes from
 * the editor are re-raised as this control's MaskChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage.Internal;

#pragma warning disable 1591

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage
{
	public partial class LPRImageControl : UserControl
	{
		public event EventHandler MaskChanged = delegate { };

		public LPRImageControl()
		{
			InitializeComponent();
		}

		private BitmapSource __image = null;

		public BitmapSource Image
		{
			get { return __image; }
			set
			{
				if (ReferenceEquals(__image, value) == false)
				{
					__image = value;
					UpdateImage();
				}
			}
		}

		/// <summary>
		/// This is read only inside UpdateImage, so changing it has no effect until Image or
		/// InvertImage changes.
		/// </summary>
		public double ImageMaxWidth { get; set; }

		public double ImageMaxHeight { get; set; }

		private bool __invertImage = false;

		public bool InvertImage
		{
			get { return __invertImage; }
			set
			{
				if (__invertImage != value)
				{
					__invertImage = value;
					UpdateImage();
				}
			}
		}

		public bool IsZoomEnabled { get; set; }

		public bool IsMaskReadOnly
		{
			get { return _maskControl.IsReadOnly; }
			set { _maskControl.IsReadOnly = value; }
		}

		public bool IsMaskVisible
		{
			get { return (_maskControl.Visibility == Visibility.Visible); }
			set { _maskControl.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		public bool IsCharacterVisible
		{
			get { return (_characterControl.Visibility == Visibility.Visible); }
			set { _characterControl.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		public bool IsMaskGridVisible
		{
			get { return _maskControl.IsGridVisible; }
			set { _maskControl.IsGridVisible = value; }
		}

		public MaskSettings MaskSettings
		{
			get { return _maskControl.MaskSettings; }
			set { _maskControl.MaskSettings = value; }
		}

		public CharacterSettings CharacterSettings
		{
			get { return _characterControl.CharacterSettings; }
			set { _characterControl.CharacterSettings = value; }
		}

		/// <summary>
		/// Counts wheel steps, kept between 0 (no zoom) and 10.
		/// </summary>
		private int _zoomLevel = 0;

		private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// needed because of focus getting messed up when rearranging
			((Grid)sender).Focus();
		}

		private void UIElement_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (IsZoomEnabled == false || _image.ActualWidth <= 0 || _image.ActualHeight <= 0)
			{
				return;
			}
			_zoomLevel = (e.Delta < 0) ? _zoomLevel - 1 : _zoomLevel + 1;
			_zoomLevel = (_zoomLevel < 0) ? 0 : _zoomLevel;
			_zoomLevel = (_zoomLevel > 10) ? 10 : _zoomLevel;


			double scaleWidth, scaleHeight;
			if (_image.ActualWidth > _image.ActualHeight)
			{
				// The growth in pixels along the longer side is level^1.5 × 50, e.g. level 4 gives
				// 8 × 50 = 400; the shorter side grows in proportion.
				scaleWidth = Math.Pow(_zoomLevel, 1.5) * 50;
				scaleHeight = scaleWidth * (_image.ActualHeight / _image.ActualWidth);
			}
			else
			{
				scaleHeight = Math.Pow(_zoomLevel, 1.5) * 50;
				scaleWidth = scaleHeight * (_image.ActualWidth / _image.ActualHeight);
			}

			double zoomPointX, zoomPointY;
			Point zoomPoint = e.GetPosition(_image);
			zoomPointX = zoomPoint.X / _image.ActualWidth;
			zoomPointY = e.GetPosition(_image).Y / _image.ActualHeight;
			// The extra size is split by the pointer's fractional position so the point under it
			// stays put. At 25% across, 400 extra pixels become 100 on the left and 300 on the
			// right.
			_zoomGrid.Margin = new Thickness(-scaleWidth * zoomPointX,
			    -scaleHeight * zoomPointY,
			    -scaleWidth * (1 - zoomPointX),
			    -scaleHeight * (1 - zoomPointY));

			// Marks the wheel event handled so it does not also scroll an enclosing control.
			e.Handled = true;
		}

		private void _maskControl_OnMaskChanged(object sender, EventArgs e)
		{
			MaskChanged(this, new EventArgs());
		}

		private void UpdateImage()
		{
			if (Image != null)
			{
				// Works on a writeable copy so the Image passed in is left unchanged.
				WriteableBitmap bitmap = new WriteableBitmap(Image);
				if (InvertImage)
				{
					int height = bitmap.PixelHeight;
					int width = bitmap.PixelWidth;
					int[] pixels = new int[width * height];
					int stride = (4 * width);
					bitmap.CopyPixels(pixels, stride, 0);
					for (int i = 0; i < pixels.Length; i++)
					{
						// Pixels are read as 32-bit values, 4 bytes each. The XOR flips the three
						// lower bytes (the colour channels) and keeps the top alpha byte.
						pixels[i] = pixels[i] ^ 0x00FFFFFF;
					}
					bitmap.WritePixels(new Int32Rect(0, 0, width, height), pixels, stride, 0);
				}

				_image.Source = bitmap;

				double rectMask = ImageMaxWidth / ImageMaxHeight;
				double rectImage = Image.Width / Image.Height;
				// Fits the control to the bounds by comparing aspect ratios. With bounds of 400 ×
				// 300 (1.33) and a 16:9 image (1.78), the width limit is used, giving 400 × 225.
				if (rectMask < rectImage)
				{
					Width = ImageMaxWidth;
					Height = ImageMaxWidth / rectImage;
				}
				else if (rectMask > rectImage)
				{
					Width = ImageMaxHeight * rectImage;
					Height = ImageMaxHeight;
				}
				else
				{
					Width = ImageMaxWidth;
					Height = ImageMaxHeight;
				}
			}
			else
			{
				_image.Source = null;
			}
		}
	}
}

#pragma warning restore 1591
