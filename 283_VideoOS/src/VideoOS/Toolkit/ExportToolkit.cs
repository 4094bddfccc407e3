namespace VideoOS.Toolkit
{
	public class ExportToolkit : Toolkit, IExportToolkit
	{
		public unsafe ExportToolkit() : base()
		{
			// Casts the base pointer set by the Toolkit constructor; base must run first.
			m_ExportToolkit = (NmToolkit.ImExportToolkit*)m_ToolkitPtr;
		}

		private unsafe NmToolkit.ImExportToolkit* m_ExportToolkit;
	}
}
