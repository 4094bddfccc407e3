/*
 * Wraps a native media data vector pointer next to fields for a managed copy.
 */
namespace VideoOS.Toolkit
{
	public partial class MediaDataVector : MediaData, IMediaDataVector
	{
		public unsafe MediaDataVector(NmToolkit.ImData* data) : base(data)
		{
			m_MediaDataVector = (NmToolkit.ImMediaDataVector*)m_DataPtr;
			// The managed array is not built at construction.
			m_HasCreatedManagedVector = false;
		}

		private unsafe NmToolkit.ImMediaDataVector* m_MediaDataVector;

		private IMediaData[] m_ManagedMediaDataVector;
		private bool m_HasCreatedManagedVector;
	}
}
