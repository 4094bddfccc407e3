/*
 * Wraps native media data and keeps its pointer retyped as an image.
 */
namespace VideoOS.Toolkit
{
	public partial class Image : MediaData, IImage
	{
		public unsafe Image(NmToolkit.ImData* data) : base(data)
		{
			m_Image = (NmToolkit.ImImage*)m_DataPtr;
		}

		private unsafe NmToolkit.ImImage* m_Image;
	}
}
