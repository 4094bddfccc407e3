/*
 * Wraps a source file the same way DirectoryInfoWrapper wraps a directory, adding FileInSource,
 * which CreateImageStream opens to supply the file's data to the image.
 */
using System.IO;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		private class FileInfoWrapper : SourceItemWrapper
		{
			public FileInfo FileInSource { get; set; }

			public FileInfoWrapper()
			{
			}

			public override string PathInImage
			{
				get
				{
					return ComputePathInImage(FileInSource.FullName);
				}
			}

			public override string FullNameInSource
			{
				get { return FileInSource.FullName; }
			}

			public override string Name
			{
				get { return FileInSource.Name; }
			}

			public override string ParentFullNameInSource
			{
				get
				{
					// Uses the containing directory's full name, which GetParentItem matches
					// against the keys of directory items already created; an empty string falls
					// back to the image root.
					if (FileInSource != null && FileInSource.Directory != null)
						return FileInSource.Directory.FullName;

					return "";
				}
			}

			public FileInfoWrapper(FileInfo file, string rootPathInSource, bool includeWhenRemovingItems, bool includeWhenAddingItems)
				: this()
			{
				FileInSource = file;
				RootPathInSource = rootPathInSource;
				IncludeWhenRemovingItems = includeWhenRemovingItems;
				IncludeWhenAddingItems = includeWhenAddingItems;
			}
		}
	}
}
