/*
 * Wraps a native data pointer and keeps it retyped as media data.
 */
namespace VideoOS.Toolkit
{
	public partial class MediaData : Data, IMediaData
	{
		public unsafe MediaData(NmToolkit.ImData* data) : base(data)
		{
			m_MediaData = (NmToolkit.ImMediaData*)m_DataPtr;
		}

		private unsafe NmToolkit.ImMediaData* m_MediaData;
	}
}
