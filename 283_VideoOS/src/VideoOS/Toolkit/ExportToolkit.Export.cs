/*
 * Runs, sizes, cancels and tracks an export through the engine's export handle, and turns each
 * engine status into an export result. Every public call checks the object first and then works on
 * the same m_ExportToolkit handle.
 */
namespace VideoOS.Toolkit
{
	public partial class ExportToolkit
	{
		public unsafe IExportToolkit.ExportResult Export(out IData errorRecord)
		{
			CheckNotDeleted();
			// No error record is produced here, so the returned result is the only outcome a
			// caller gets.
			errorRecord = null;
			return ToExportResult(NmToolkit.Engine.Export(m_ExportToolkit));
		}

		public unsafe IExportToolkit.ExportResult EstimateSizeOfExport(out ulong estimatedSize)
		{
			CheckNotDeleted();
			return ToExportResult(NmToolkit.Engine.EstimateSize(m_ExportToolkit, out estimatedSize));
		}

		/// <summary>
		/// The engine stops at once, so there is nothing to wait for.
		/// </summary>
		public unsafe void CancelExport(bool wait)
		{
			CheckNotDeleted();
			NmToolkit.Engine.CancelExport(m_ExportToolkit);
		}

		public unsafe void CancelEstimation()
		{
			CheckNotDeleted();
			NmToolkit.Engine.CancelExport(m_ExportToolkit);
		}

		public unsafe int GetPercentageCompleted()
		{
			CheckNotDeleted();
			return NmToolkit.Engine.GetProgress(m_ExportToolkit);
		}

		/// <summary>
		/// Ok, NoData and Cancelled map one to one, and any other engine status becomes Error.
		/// </summary>
		private static IExportToolkit.ExportResult ToExportResult(NmToolkit.Status status)
		{
			switch (status)
			{
				case NmToolkit.Status.Ok: return IExportToolkit.ExportResult.Success;
				case NmToolkit.Status.NoData: return IExportToolkit.ExportResult.Empty;
				case NmToolkit.Status.Cancelled: return IExportToolkit.ExportResult.Cancelled;
				default: return IExportToolkit.ExportResult.Error;
			}
		}
	}
}
