/*
 * Thin pass-through from IServerFileAccess to the static System.IO File and Directory calls, so
 * callers such as ServerFileStorage can have their file system access replaced; each method
 * forwards its arguments unchanged and lets any exception propagate.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// A wrapper around <see cref="File"/> implementing <see cref="IServerFileAccess"/>.
	/// </summary>
	public class ServerFileAccess : IServerFileAccess
	{
		/// <inheritdoc />
		public void Delete(string path)
		{
			File.Delete(path);
		}

		/// <inheritdoc />
		public bool Exists(string path)
		{
			return File.Exists(path);
		}

		/// <inheritdoc />
		public void Move(string source, string destination)
		{
			File.Move(source, destination);
		}

		/// <inheritdoc />
		public Stream Open(string path, FileMode mode)
		{
			return File.Open(path, mode);
		}

		/// <inheritdoc />
		public void CreateDirectory(string path)
		{
			Directory.CreateDirectory(path);
		}

		/// <inheritdoc />
		public IEnumerable<string> GetFiles(string path)
		{
			var directoryInfo = new DirectoryInfo(path);
			// A missing directory yields an empty sequence instead of throwing; only files
			// directly inside the directory are listed, as full paths.
			return directoryInfo.Exists ? directoryInfo.GetFiles().Select(fi => fi.FullName) : Enumerable.Empty<string>();
		}
	}
}
