namespace VideoOS.Toolkit
{
	public class MediaData : Data, IMediaData
	{
		public unsafe MediaData() : base()
		{
			// Derived classes cast the same pointer again to their own interface.
			m_MediaData = (NmToolkit.ImMediaData*)m_DataPtr;
		}

		private unsafe NmToolkit.ImMediaData* m_MediaData;
	}
}
