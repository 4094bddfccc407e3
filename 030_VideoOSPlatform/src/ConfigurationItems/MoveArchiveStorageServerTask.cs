/*
 * Wraps the task that moves archive storage to the disk path held in DiskPath; Execute runs the
 * task by name and returns a new ServerTask.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Move Archive Storage task</summary>
	[ExcludeFromCodeCoverage]
	public class MoveArchiveStorageServerTask : ServerTask
	{
		internal MoveArchiveStorageServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task MoveArchiveStorage</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("MoveArchiveStorage", null));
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
				// The path is stored as plain text with no format or existence check.
				Wrapper.SetPropertyValue("DiskPath", value);
				Wrapper.IsDirty = true;
			}
		}

	} // End MoveArchiveStorageServerTask
} // End namespace
