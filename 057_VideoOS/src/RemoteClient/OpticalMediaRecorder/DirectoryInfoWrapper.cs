/*
 * Wraps a source directory for the image builder. Names and paths come from the wrapped
 * DirectoryInfo, and the base class computes the path inside the disc image relative to
 * RootPathInSource. The traversal in Write fills Children with the wrapped subdirectories and
 * files it finds under this directory.
 */
using System.Collections.Generic;
using System.IO;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		private class DirectoryInfoWrapper : SourceItemWrapper
		{
			public DirectoryInfo DirectoryInSource { get; set; }

			public List<SourceItemWrapper> Children { get; private set; }
			public override string PathInImage
			{
				get
				{
					return ComputePathInImage(DirectoryInSource.FullName);
				}
			}

			public override string FullNameInSource
			{
				get { return DirectoryInSource.FullName; }
			}

			public override string Name
			{
				get { return DirectoryInSource.Name; }
			}

			public override string ParentFullNameInSource
			{
				get
				{
					// Returns an empty string for a drive root, which has no parent, so
					// GetParentItem finds no created item for it and uses the image root.
					if (DirectoryInSource != null && DirectoryInSource.Parent != null)
						return DirectoryInSource.Parent.FullName;

					return "";
				}
			}

			public DirectoryInfoWrapper()
			{
				Children = new List<SourceItemWrapper>();
			}

			public DirectoryInfoWrapper(DirectoryInfo directory, string rootPathInSource, bool includeWhenRemovingItems, bool includeWhenAddingItems)
				: this()
			{
				DirectoryInSource = directory;
				RootPathInSource = rootPathInSource;
				IncludeWhenRemovingItems = includeWhenRemovingItems;
				IncludeWhenAddingItems = includeWhenAddingItems;
			}
		}
	}
}
