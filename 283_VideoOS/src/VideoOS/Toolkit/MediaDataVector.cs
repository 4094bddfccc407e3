namespace VideoOS.Toolkit
{
	public class MediaDataVector : MediaData, IMediaDataVector
	{
		public unsafe MediaDataVector() : base()
		{
			m_MediaDataVector = (NmToolkit.ImMediaDataVector*)m_DataPtr;
			// The managed array is built lazily; this flag marks it as not yet created.
			m_HasCreatedManagedVector = false;
		}

		private unsafe NmToolkit.ImMediaDataVector* m_MediaDataVector;

		private IMediaData[] m_ManagedMediaDataVector;
		private bool m_HasCreatedManagedVector;
	}
}
