using System;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
	/// <summary>
	/// Exports the data of one device in one format (still images, video clip, player project, plug-in data); an export task
	/// creates one for each device and runs <see cref="DoWork"/>.
	/// </summary>
	public interface IFormatExporter : IDisposable
	{
		event EventHandler<ProgressEventArgs> ProgressChanged;

		bool CanExport { get; }

		void DoWork();

		void Cancel();
	}
}
