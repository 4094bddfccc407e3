namespace VideoOS.Toolkit
{
	public interface IExportToolkit : IToolkit
	{
		public enum ExportResult
		{
			Success,
			Successful = Success,
			OK = Success,
			Ok = Success,
			Complete = Success,
			Empty,
			EmptyData = Empty,
			EmptyExport = Empty,
			NoData = Empty,
			Cancelled,
			Stopped = Cancelled,
			Error,
			StopAfterError,
			Partial
		}

		/// <summary>
		/// Writes the export; errorRecord describes what went wrong, if anything did.
		/// </summary>
		ExportResult Export(out IData errorRecord);

		ExportResult EstimateSizeOfExport(out ulong estimatedSize);

		void CancelExport(bool wait);

		void CancelEstimation();

		int GetPercentageCompleted();
	}
}
