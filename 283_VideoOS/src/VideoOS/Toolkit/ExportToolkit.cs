/*
 * Wraps a native toolkit pointer and keeps a copy retyped as an export toolkit.
 */
namespace VideoOS.Toolkit
{
	public partial class ExportToolkit : Toolkit, IExportToolkit
	{
		public unsafe ExportToolkit(NmToolkit.ImToolkit* toolkit) : base(toolkit)
		{
			m_ExportToolkit = (NmToolkit.ImExportToolkit*)m_ToolkitPtr;
		}

		private unsafe NmToolkit.ImExportToolkit* m_ExportToolkit;
	}
}
