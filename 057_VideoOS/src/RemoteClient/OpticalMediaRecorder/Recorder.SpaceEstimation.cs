/*
 * Estimates the bytes a burn needs as the sum of the lengths of all files under the source folder,
 * recursively; a missing folder gives 0 and exclusions are not applied.
 */
using System.IO;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		public ulong EstimateRequiredSpace(string sourcePath)
		{
			ulong result = 0;

			DirectoryInfo sourceDirectory = new DirectoryInfo(sourcePath);
			if (!sourceDirectory.Exists)
				return result;

			FileInfo[] availableFiles = sourceDirectory.GetFiles("*", SearchOption.AllDirectories);
			foreach (FileInfo currentFile in availableFiles)
			{
				result += (ulong)currentFile.Length;
			}

			return result;
		}
	}
}
