namespace VideoOS.Toolkit
{
	public class Image : MediaData, IImage
	{
		public unsafe Image() : base()
		{
			// Same native object as the base data pointer, viewed through the image interface.
			m_Image = (NmToolkit.ImImage*)m_DataPtr;
		}

		private unsafe NmToolkit.ImImage* m_Image;
	}
}
