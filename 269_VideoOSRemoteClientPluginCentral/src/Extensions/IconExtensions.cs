/*
 * Turns a System.Drawing icon into a frozen WPF image. It saves the icon to a memory stream and
 * decodes that stream's frames, loading them fully because the stream is disposed afterwards. It
 * then picks the frame whose width is nearest the requested size. The caller's factory supplies
 * the image when the icon is null or has no frames.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Extensions
{
	public static class IconExtensions
	{
		public static ImageSource GetImageSource(this Icon icon, double desiredSize, Func<ImageSource> fallbackImage)
		{
			if(icon == null)
				return fallbackImage();

			using(var stream = new MemoryStream())
			{
				icon.Save(stream);
				stream.Seek(0, SeekOrigin.Begin);

				var iconDecoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
				return GetClosestFrameOrFallback(iconDecoder.Frames, desiredSize, fallbackImage);
			}
		}

		private static ImageSource GetClosestFrameOrFallback(ReadOnlyCollection<BitmapFrame> frames, double desiredSize, Func<ImageSource> fallbackImage)
		{
			if(frames.Count == 0)
				return fallbackImage();

			// The strict less-than keeps the earlier frame on a tie: for a desired size of 24,
			// with frames 16 and 32 in that order, both differ by 8 and 16 wins.
			var closestFrame = frames.Aggregate((curMin, i) => curMin == null || (Math.Abs(i.Width - desiredSize) < Math.Abs(curMin.Width - desiredSize)) ? i : curMin);
			closestFrame.Freeze();
			return closestFrame;
		}
	}
}
