namespace VideoOS.Toolkit
{
	public partial class MediaDataVector
	{
		/// <summary>
		/// The records are wrapped on the first call and handed out again on later calls.
		/// </summary>
		public unsafe IMediaData[] GetVector()
		{
			CheckNotDisposed();
			if (!m_HasCreatedManagedVector)
			{
				NmToolkit.ImData*[] records = NmToolkit.Engine.GetVector(m_MediaDataVector);
				m_ManagedMediaDataVector = new IMediaData[records.Length];
				for (int i = 0; i < records.Length; i++)
				{
					m_ManagedMediaDataVector[i] = (IMediaData)Create(records[i]);
				}
				m_HasCreatedManagedVector = true;
			}
			return m_ManagedMediaDataVector;
		}
	}
}
