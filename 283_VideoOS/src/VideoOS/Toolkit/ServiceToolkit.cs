/*
 * Wraps a native toolkit pointer and keeps it retyped as a service toolkit.
 */
namespace VideoOS.Toolkit
{
	public class ServiceToolkit : Toolkit, IServiceToolkit
	{
		public unsafe ServiceToolkit(NmToolkit.ImToolkit* toolkit) : base(toolkit)
		{
			m_ServiceToolkit = (NmToolkit.ImServiceToolkit*)m_ToolkitPtr;
		}

		private unsafe NmToolkit.ImServiceToolkit* m_ServiceToolkit;
	}
}
