/*
 * Wraps the task that moves recording storage to the path in DiskPath; Execute runs the task by
 * name and returns its result as a new ServerTask.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Move Recording Storage task</summary>
	[ExcludeFromCodeCoverage]
	public class MoveRecordingStorageServerTask : ServerTask
	{
		internal MoveRecordingStorageServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task MoveRecordingStorage</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("MoveRecordingStorage", null));
		}

		///<summary>DiskPath</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string DiskPath
		{
			get
			{
				return Wrapper.GetPropertyValue("DiskPath");
			}
			set
			{
				// Stored unchanged; any path checks are left to whatever handles the wrapper's
				// values.
				Wrapper.SetPropertyValue("DiskPath", value);
				Wrapper.IsDirty = true;
			}
		}

	} // End MoveRecordingStorageServerTask
} // End namespace
