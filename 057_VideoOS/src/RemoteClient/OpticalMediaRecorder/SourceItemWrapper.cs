/*
 * Base for the source file and directory wrappers used when building the disc image. It holds the
 * add and remove flags, both true unless set otherwise, and maps a source path to its path inside
 * the image.
 */
using System;
using System.IO;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		private abstract class SourceItemWrapper
		{
			public string RootPathInSource { get; set; }

			public bool IncludeWhenRemovingItems { get; set; }

			public bool IncludeWhenAddingItems { get; set; }

			public abstract string PathInImage { get; }

			public abstract string Name { get; }

			public abstract string FullNameInSource { get; }

			public abstract string ParentFullNameInSource { get; }

			public SourceItemWrapper()
			{
				IncludeWhenRemovingItems = true;
				IncludeWhenAddingItems = true;
			}

			protected string ComputePathInImage(string fullPath)
			{
				// fullPath must be at least as long as the root. Example: root C:\Export and path
				// C:\Export\Cam1\a.avi give \Cam1\a.avi, and a path equal to the root gives \.
				int relativeStartIndex = RootPathInSource.Length;

				string result = fullPath.Substring(relativeStartIndex);

				string directorySeparator = Path.DirectorySeparatorChar.ToString();
				while (result.StartsWith(directorySeparator, StringComparison.OrdinalIgnoreCase))
				{
					result = result.Substring(directorySeparator.Length); // Remove any possibility of absolut path
				}

				result = directorySeparator + result; // Add directory seperator at start to comply with filesystem

				return result;
			}

			public override string ToString()
			{
				string result = FullNameInSource;
				if (IncludeWhenRemovingItems)
					result += "[Remove]";
				if (IncludeWhenAddingItems)
					result += "[Add]";

				return result;
			}
		}
	}
}
