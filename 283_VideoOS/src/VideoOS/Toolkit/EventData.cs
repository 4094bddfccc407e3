/*
 * Wraps a native data pointer and keeps it retyped as event data.
 */
namespace VideoOS.Toolkit
{
	public class EventData : Data, IEventData
	{
		public unsafe EventData(NmToolkit.ImData* data) : base(data)
		{
			m_EventData = (NmToolkit.ImEventData*)m_DataPtr;
		}

		private unsafe NmToolkit.ImEventData* m_EventData;
	}
}
