/*
 * Burns a source folder to disc through the IMAPI2 COM interfaces. Write runs a fixed chain of
 * steps under _writerLock: it opens and locks the drive, sets up the data format, checks for blank
 * media, creates or imports a file system image, removes and re-adds the source items, then
 * extracts the image stream and writes it. The steps share the COM objects kept in fields, each
 * returns at once when _cancel is set, and each turns a COMException into a WriteException
 * carrying a WriteResult. The finally block of Write releases the COM objects created along the
 * way and resets the cancel flag.
 */
using IMAPI2.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Extensions.Logging;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	public partial class Recorder
	{
		public WriteResult Write(WriteSettings writeSettings)
		{
			// lockAcquired tells the finally block whether this call owns the lock and so the COM
			// objects to release; a second caller still waiting after 15 seconds gets
			// RecorderIsBusy and touches nothing.
			bool lockAcquired = false;
			TimeSpan lockTimeout = new TimeSpan(0, 0, 15);

			// These three maps collect every image item and file stream created while building the
			// image, keyed by source path, so the finally block can release them even if a later
			// step fails.
			Dictionary<string, IFsiDirectoryItem> createdDirectoryItems = new Dictionary<string, IFsiDirectoryItem>();
			Dictionary<string, IFsiFileItem> createdFileItems = new Dictionary<string, IFsiFileItem>();
			Dictionary<string, IStream> createdFileStreams = new Dictionary<string, IStream>();

			try
			{
				Monitor.TryEnter(_writerLock, lockTimeout, ref lockAcquired);
				if(!lockAcquired)
					return WriteResult.RecorderIsBusy;

				if (!Directory.Exists(writeSettings.SourceFolderPath))
					return WriteResult.InvalidSourcePath;

				// The order matters because each step uses fields set by an earlier one, such as
				// _recorder for the format, _discFormat for the image and _image for the stream.
				InitializeRecorder();
				
				PrepareDiscFormatData(writeSettings);

				EnsureBlankMediaIfRequired(writeSettings);

				PrepareFilesystemImage(writeSettings);

				UpdateFileSystemImage(writeSettings, createdDirectoryItems, createdFileItems, createdFileStreams);

				ExtractImageStream();

				WriteData(writeSettings);

				// A cancel seen by any step becomes Canceled here, because the steps return
				// quietly instead of throwing.
				if (_cancel)
					return WriteResult.Canceled;

				return WriteResult.Completed;
			}
			catch (WriteException wex)
			{
				return wex.Result;
			}
			finally
			{
				if (lockAcquired)
				{
					// Streams and items are released before the image and recorder objects that
					// hold them, exclusive access is given back before the eject, and the lock is
					// left last.
					ReleaseFileStreams(createdFileStreams);
					ReleaseFileItems(createdFileItems);
					ReleaseDirectoryItems(createdDirectoryItems);
					TryReleaseExclusiveAccess();
					TryEjectMedia(writeSettings);
					ReleaseWriterObjects();

					Monitor.Exit(_writerLock);
				}

				// Runs on every exit so the next Write starts without a pending cancel.
				_cancel = false;
			}
		}
		
		#region InitializeRecorder

		private void InitializeRecorder()
		{
			if (_cancel) return;

			try
			{
				bool throwExceptionIfDiscRecorderOpen = true;

				_recorder = (MsftDiscRecorder2)new MsftDiscRecorder2Class();
				_recorder.InitializeDiscRecorder(_recorderId);

				// _clientName identifies this instance to IMAPI as the holder of exclusive access;
				// TryReleaseExclusiveAccess gives it back in Write's finally block.
				_recorder.AcquireExclusiveAccess(throwExceptionIfDiscRecorderOpen, _clientName);
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while initializing the recorder", cex, result);
			}
		}

		#endregion InitializeRecorder

		#region PrepareDiscFormatData

		private void PrepareDiscFormatData(WriteSettings writeSettings)
		{
			if (_cancel) return;

			try
			{
				MsftDiscFormat2Data discFormat = (MsftDiscFormat2Data)new MsftDiscFormat2DataClass();
				discFormat.Recorder = _recorder;
				discFormat.ClientName = _clientName;
				// With CloseMedia set the media is closed after this write, so no later session
				// can be added.
				discFormat.ForceMediaToBeClosed = writeSettings.CloseMedia;
				_discFormat = discFormat;

				// Verification is only set when the format object exposes IBurnVerification;
				// otherwise the burn keeps the format's default.
				IBurnVerification burnVerification = _discFormat as IBurnVerification;
				if (burnVerification != null)
				{
					burnVerification.BurnVerificationLevel = ConvertVerificationLevel(writeSettings.Verification);
				}
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while preparing disc", cex, result);
			}
		}

		private static IMAPI_BURN_VERIFICATION_LEVEL ConvertVerificationLevel(VerificationLevel level)
		{
			// Starts as NONE, so a VerificationLevel value outside the three cases turns
			// verification off.
			IMAPI_BURN_VERIFICATION_LEVEL result = IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_NONE;
			switch (level)
			{
				case VerificationLevel.None:
					result = IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_NONE;
					break;
				case VerificationLevel.Quick:
					result = IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_QUICK;
					break;
				case VerificationLevel.Full:
					result = IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_FULL;
					break;
			}

			return result;
		}

		#endregion PrepareDiscFormatData

		#region EnsureBlankMediaIfRequired

		private void EnsureBlankMediaIfRequired(WriteSettings writeSettings)
		{
			if (_cancel) return;

			try
			{
				// MediaHeuristicallyBlank is read through COM and can throw, which the catch maps
				// to a result; the WriteException thrown here is not a COMException and passes
				// straight out to Write.
				if (writeSettings.RequireBlankMedia && !_discFormat.MediaHeuristicallyBlank)
				{
					const WriteResult result = WriteResult.MediaIsNotBlank;

					throw new WriteException("The media is required to be blank but it already contains data.", null, result);
				}
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while checking for blank media.", cex, result);
			}
		}

		#endregion EnsureBlankMediaIfRequired

		#region PrepareFilesystemImage

		private void PrepareFilesystemImage(WriteSettings writeSettings)
		{
			if (_cancel) return;

			try
			{
				_image = (MsftFileSystemImage)new MsftFileSystemImageClass();

				// Blank media gets a fresh image with the defaults chosen for the drive's media,
				// the three file systems in FileSystemsToCreate, a UDF revision and the optional
				// volume name.
				if (_discFormat.MediaHeuristicallyBlank)
				{
					_image.ChooseImageDefaults(_recorder);
					_image.FileSystemsToCreate = FileSystemsToCreate;

					SetUDFRevision();

					if (!String.IsNullOrEmpty(writeSettings.VolumeName))
					{
						_image.VolumeName = writeSettings.VolumeName;
					}
				}
				else
				{
					// On media that is not blank, any file systems found are imported so the write
					// adds a new session on top of the existing content; this is why
					// UpdateFileSystemImage removes same-path items before adding.
					FsiFileSystems fileSystemsOnMedia = _image.IdentifyFileSystemsOnDisc(_recorder);
					if (fileSystemsOnMedia == 0) // No file system is recorded on the media
					{
						_image.FileSystemsToCreate = FileSystemsToCreate;
					}
					else
					{
						_image.FileSystemsToCreate = fileSystemsOnMedia;
						_image.MultisessionInterfaces = _discFormat.MultisessionInterfaces;
						_image.ImportFileSystem();
					}
				}
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while preparing file system image", cex, result);
			}
		}

		/// <summary>
		/// If the <see cref="UDFRevisionToCreate"/> revision is not supported then the revision closest to <see cref="UDFRevisionToCreate"/> is choosen.
		/// </summary>
		private void SetUDFRevision()
		{
			// Revisions come back as objects; any that do not parse as an integer are skipped.
			List<int> supportedRevisions = new List<int>();

			foreach (var revision in _image.UDFRevisionsSupported)
			{
				int revisionInt;
				if (Int32.TryParse(revision.ToString(), out revisionInt))
				{
					supportedRevisions.Add(revisionInt);
				}
			}

			const int intToCheck = UDFRevisionToCreate;

			if (supportedRevisions.Contains(intToCheck))
			{
				_image.UDFRevision = intToCheck;
				return;
			}

			// Checked only after the exact match fails; with no revisions at all there is nothing
			// to fall back to.
			if (supportedRevisions.Count == 0)
			{
				throw new WriteException("Writer contains no supported revisions", WriteResult.UnhandledError);
			}

			// Find lowest allowed revision and closest lower revision:
			int closestRevision = 0;
			// Example with target 0x150: supported {0x102, 0x200} gives closestRevision 0x102, the
			// highest below the target; supported {0x200, 0x250} has none below, so
			// closestRevision stays 0 and lowestRevision 0x200 is used.
			int lowestRevision = Int16.MaxValue;

			foreach (int revision in supportedRevisions)
			{
				if (revision > closestRevision && revision < intToCheck)
					closestRevision = revision;

				if (revision < lowestRevision)
					lowestRevision = revision;
			}

			// Pick closest revision if exist:
			// (Last supported revision will always be closer than the lowest allowed revision, which is why the search for closest revision is performed first)
			if (closestRevision > 0)
			{
				_image.UDFRevision = closestRevision;
			}
			// If closest revision could not be found: Pick the lowest allowed revision
			else
			{
				_image.UDFRevision = lowestRevision;
			}
			// Reached only when the exact revision was missing, so every fallback is logged.
			if (_logger is not null)
				_logger.LogError("Message in OpticalMediaRecorder: UDFRevision {UDFRevisionToCreate} not supported. Using {UDFRevision} instead. This can result in unpredicted errors", UDFRevisionToCreate, _image.UDFRevision);
		}
		#endregion PrepareFilesystemImage

		#region UpdateFileSystemImage

		/// <summary>
		/// Works on the image from PrepareFilesystemImage: it lists the source, removes items at
		/// the same paths that an imported session already holds, then adds the current source
		/// items.
		/// </summary>
		private void UpdateFileSystemImage(WriteSettings writeSettings, Dictionary<string, IFsiDirectoryItem> createdDirectoryItems, Dictionary<string, IFsiFileItem> createdFileItems, Dictionary<string, IStream> createdFileStreams)
		{
			if (_cancel) return;

			List<FileInfoWrapper> matchingFiles = new List<FileInfoWrapper>();
			List<DirectoryInfoWrapper> matchingDirectories = new List<DirectoryInfoWrapper>();

			FindFilesAndDirectories(writeSettings, matchingFiles, matchingDirectories);
			RemoveExistingItemsFromImage(matchingFiles, matchingDirectories);
			AddItemsToImage(matchingFiles, matchingDirectories, createdDirectoryItems, createdFileItems, createdFileStreams);
		}
		

		/// <summary>
		/// Lists the source tree breadth first, so every directory comes after its parent in
		/// matchingDirectories and files follow the order their directories were visited in; the
		/// add and remove loops rely on this order.
		/// </summary>
		private static void FindFilesAndDirectories(WriteSettings writeSettings, List<FileInfoWrapper> matchingFiles, List<DirectoryInfoWrapper> matchingDirectories)
		{
			string rootPath = "";
			bool includeSourceDirectoryName = false;

			List<string> absoluteExcludePaths = BuildAbsoluteExcludePaths(writeSettings);

			DirectoryInfo directory = new DirectoryInfo(writeSettings.SourceFolderPath);
			// A missing source, or one listed in the exclusions, leaves both lists empty, so
			// nothing is removed or added.
			if (!directory.Exists || absoluteExcludePaths.Contains(writeSettings.SourceFolderPath))
				return;

			// Example: source C:\Export\Cam1 with IncludeBaseDirectory gives root C:\Export, so
			// the folder appears in the image as \Cam1 and a.avi in it as \Cam1\a.avi; without it
			// the root is the source itself and a.avi lands at \a.avi.
			if (directory.Parent != null && writeSettings.IncludeBaseDirectory)
			{
				rootPath = directory.Parent.FullName;
				includeSourceDirectoryName = true;
			}
			else
			{
				rootPath = directory.FullName;
			}

			// The source directory is added or removed only when its own name is part of the image
			// paths; otherwise its path in the image would be the root itself.
			DirectoryInfoWrapper rootDirectoryWrapper = new DirectoryInfoWrapper(directory, rootPath, includeSourceDirectoryName, includeSourceDirectoryName);
			matchingDirectories.Add(rootDirectoryWrapper);

			List<DirectoryInfoWrapper> searchDirectories = new List<DirectoryInfoWrapper>();
			searchDirectories.Add(rootDirectoryWrapper);
			while (searchDirectories.Count > 0)
			{
				DirectoryInfoWrapper currentDirectory = searchDirectories[0];
				searchDirectories.RemoveAt(0);

				// Directories:
				DirectoryInfo[] directories = currentDirectory.DirectoryInSource.GetDirectories();
				foreach (DirectoryInfo dir in directories)
				{
					bool excluded = ComputeIsExcluded(absoluteExcludePaths, dir.FullName);

					// Subdirectories and files are always marked for removal, so an excluded item
					// still leaves an imported session, but only items outside the exclusions are
					// added back.
					DirectoryInfoWrapper newDirectory = new DirectoryInfoWrapper(dir, rootPath, true, !excluded);
					searchDirectories.Add(newDirectory);
					matchingDirectories.Add(newDirectory);
					currentDirectory.Children.Add(newDirectory);
				}

				// Files:
				FileInfo[] files = currentDirectory.DirectoryInSource.GetFiles();
				foreach (FileInfo file in files)
				{
					bool excluded = ComputeIsExcluded(absoluteExcludePaths, file.FullName);

					FileInfoWrapper newFile = new FileInfoWrapper(file, rootPath, true, !excluded);
					matchingFiles.Add(newFile);
					currentDirectory.Children.Add(newFile);
				}
			}
		}

		/// <summary>
		/// A path counts as excluded when it starts with any excluded path, compared without case,
		/// so everything under an excluded directory is excluded too.
		/// </summary>
		private static bool ComputeIsExcluded(List<string> absoluteExcludePaths, string path)
		{
			bool result = false;
			foreach (string excludedPath in absoluteExcludePaths)
			{
				if (path.StartsWith(excludedPath, StringComparison.OrdinalIgnoreCase))
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Relative exclusions are resolved against SourceFolderPath, and duplicates after
		/// resolving are dropped.
		/// </summary>
		private static List<string> BuildAbsoluteExcludePaths(WriteSettings writeSettings)
		{
			string absolutePath = null;
			List<string> result = new List<string>();
			foreach (string path in writeSettings.ExcludePaths)
			{
				if (Path.IsPathRooted(path)) // Is Absolute?
				{
					absolutePath = path;
				}
				else
				{
					absolutePath = Path.Combine(writeSettings.SourceFolderPath, path);
				}

				if (!result.Contains(absolutePath))
				{
					result.Add(absolutePath);
				}
			}

			return result;
		}

		private void AddItemsToImage(List<FileInfoWrapper> matchingFiles, List<DirectoryInfoWrapper> matchingDirectories,
			Dictionary<string, IFsiDirectoryItem> createdDirectoryItems, Dictionary<string, IFsiFileItem> createdFileItems, Dictionary<string, IStream> createdFileStreams)
		{
			if (_cancel) return;

			try
			{
				// Directories go first so each file's parent directory item already exists when
				// AddFilesToImage looks it up.
				AddDirectoriesToImage(matchingDirectories, createdDirectoryItems);

				AddFilesToImage(matchingFiles, createdDirectoryItems, createdFileItems, createdFileStreams);
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while adding content to file system image", cex, result);
			}
		}
		
		private void AddDirectoriesToImage(List<DirectoryInfoWrapper> matchingDirectories, Dictionary<string, IFsiDirectoryItem> createdDirectoryItems)
		{
			for (int i = 0; i < matchingDirectories.Count; ++i)
			{
				if (_cancel)
					break;

				DirectoryInfoWrapper currentDirectory = matchingDirectories[i];

				AddDirectoryToImageIfIncluded(currentDirectory, createdDirectoryItems);
			}
		}

		#region AddDirectoryToImageIfIncluded

		private void AddDirectoryToImageIfIncluded(DirectoryInfoWrapper currentDirectory, Dictionary<string, IFsiDirectoryItem> createdDirectoryItems)
		{
			// A skipped directory leaves no entry in createdDirectoryItems, so its included
			// children, such as those of the source root when its name is not used, go to the
			// image root.
			if (!currentDirectory.IncludeWhenAddingItems)
				return;

			IFsiDirectoryItem parent = GetParentItem(currentDirectory, createdDirectoryItems);
			
			IFsiDirectoryItem directoryItem = _image.CreateDirectoryItem(currentDirectory.Name);
			// Keyed by source path so GetParentItem can find this item for the directory's
			// children; the map is also the release list.
			createdDirectoryItems.Add(currentDirectory.FullNameInSource, directoryItem);

			parent.Add(directoryItem as IFsiItem);
		}
		
		/// <summary>
		/// Relies on directories being added in breadth-first order: a created parent is found by
		/// its source path, and any other parent maps to the image root.
		/// </summary>
		private IFsiDirectoryItem GetParentItem(SourceItemWrapper sourceItem, Dictionary<string, IFsiDirectoryItem> createdDirectoryItems)
		{
			IFsiDirectoryItem parent = null;

			string parentFullName = sourceItem.ParentFullNameInSource;
			if (createdDirectoryItems.ContainsKey(parentFullName))
			{
				parent = createdDirectoryItems[parentFullName];
			}
			else
			{
				parent = _image.Root;
			}

			return parent;
		}
		#endregion AddDirectoryToImageIfIncluded
		
		private void AddFilesToImage(List<FileInfoWrapper> matchingFiles, Dictionary<string, IFsiDirectoryItem> createdDirectoryItems, Dictionary<string, IFsiFileItem> createdFileItems, Dictionary<string, IStream> createdFileStreams)
		{
			for(int i = 0; i < matchingFiles.Count; ++i)
			{
				if (_cancel)
					break;

				FileInfoWrapper currentFileWrapper = matchingFiles[i];

				AddFileToImageIfIncluded(currentFileWrapper, createdDirectoryItems, createdFileItems, createdFileStreams);
			}
		}

		#region AddFileToImageIfIncluded

		private void AddFileToImageIfIncluded(FileInfoWrapper currentFileWrapper, 
            Dictionary<string, IFsiDirectoryItem> createdDirectoryItems, 
            Dictionary<string, IFsiFileItem> createdFileItems, 
            Dictionary<string, IStream> createdFileStreams)
		{
			if (!currentFileWrapper.IncludeWhenAddingItems)
				return;

			IFsiDirectoryItem parent = GetParentItem(currentFileWrapper, createdDirectoryItems);

			IFsiFileItem fileItem = _image.CreateFileItem(currentFileWrapper.Name);
			createdFileItems.Add(currentFileWrapper.FullNameInSource, fileItem);

			IStream fileStream = CreateImageStream(currentFileWrapper, createdFileStreams);
			fileItem.Data = fileStream;

			parent.Add(fileItem as IFsiItem);
		}

		/// <summary>
		/// Opens the source file as a COM IStream with SHCreateStreamOnFileEx; the stream is
		/// recorded for release in Write's finally block, so it stays open until the burn has
		/// finished.
		/// </summary>
		private static IStream CreateImageStream(FileInfoWrapper currentFileWrapper, Dictionary<string, IStream> createdFileStreams)
		{
			IStream fileStream = null;
			const uint dwMode = 0x20; // STGM_SHARE_DENY_WRITE | STGM_READ
			const uint grfAttributes = 0;
			const bool fDelete = false;

			string fullName = currentFileWrapper.FileInSource.FullName;
			NativeMethods.SHCreateStreamOnFileEx(fullName, dwMode, grfAttributes, fDelete, null, ref fileStream);
			createdFileStreams.Add(fullName, fileStream);

			return fileStream;
		}

		#endregion AddFileToImageIfIncluded

		/// <summary>
		/// Removes every item that an imported session holds at the same path as a source item,
		/// files before directories, so the add step puts in the current version.
		/// </summary>
		private void RemoveExistingItemsFromImage(List<FileInfoWrapper> matchingFiles, List<DirectoryInfoWrapper> matchingDirectories)
		{
			if (_cancel) return;

			try
			{
				RemoveExistingFiles(matchingFiles);

				RemoveExistingDirectories(matchingDirectories);
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while removing existing content from file system image", cex, result);
			}
		}

		private void RemoveExistingFiles(List<FileInfoWrapper> matchingFiles)
		{
			for (int i = matchingFiles.Count - 1; i >= 0; --i) // Reverse loop to remove deepest files first
			{
				if (_cancel)
					break;

				FileInfoWrapper currentFile = matchingFiles[i];

				if (currentFile.IncludeWhenRemovingItems)
					RemoveItem(currentFile.PathInImage);
			}
		}

		private void RemoveExistingDirectories(List<DirectoryInfoWrapper> matchingDirectories)
		{
			for (int i = matchingDirectories.Count - 1; i >= 0; --i) // Reverse loop to remove deepest directories first
			{
				if (_cancel)
					break;

				DirectoryInfoWrapper currentDirectory = matchingDirectories[i];

				if (currentDirectory.IncludeWhenRemovingItems)
					RemoveItem(currentDirectory.PathInImage);
			}
		}

		private void RemoveItem(string relativePath)
		{
			if (_cancel) return;

			// Exists is checked first so that paths absent from the image, as on blank media, are
			// skipped.
			bool itemExists = _image.Exists(relativePath) != FsiItemType.FsiItemNotFound;
			if (itemExists)
			{
				_image.Root.Remove(relativePath);
			}
		}
		#endregion UpdateFileSystemImage

		#region ExtractImageStream

		private void ExtractImageStream()
		{
			if (_cancel) return;

			try
			{
				// CreateResultImage fixes the image content; the stream it yields is what
				// WriteData burns.
				_imageResult = _image.CreateResultImage();
				_imageStream = _imageResult.ImageStream;
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while extracting stream from the file system image", cex, result);
			}
		}
		#endregion ExtractImageStream

		#region WriteData

		private void WriteData(WriteSettings writeSettings)
		{
			if (_cancel) return;

			bool updateTrapped = false;
			try
			{
				// The Update handler reports progress and is where a cancel reaches a burn in
				// progress, so it is attached before Write starts.
				_discFormat.Update += new DiscFormat2Data_EventHandler(DiscFormat_Update);
				updateTrapped = true;

				// With PrepareOnly the whole image is built but nothing is written to the disc.
				if (!writeSettings.PrepareOnly)
				{
					_discFormat.Write(_imageStream);
				}
			}
			catch (COMException cex)
			{
				WriteResult result = ConvertExceptionToWriteResultDuringWrite(cex);

				throw new WriteException("An error occurred while writing the stream to the media", cex, result);
			}
			finally
			{
				if (updateTrapped)
				{
					_discFormat.Update -= DiscFormat_Update;
				}
			}
		}
		#endregion WriteData

		#region Releasing

		/// <summary>
		/// Walks the keys from last to first, releasing and removing each one. A failure is counted
		/// and the loop goes on, logging only the first at error level and the total at debug
		/// level; ReleaseFileItems and ReleaseFileStreams work the same way.
		/// </summary>
		private void ReleaseDirectoryItems(Dictionary<string, IFsiDirectoryItem> createdDirectoryItems)
		{
			int exceptionCount = 0;
			for (int i = createdDirectoryItems.Keys.Count - 1; i >= 0; --i)
			{
				string key = null;
				try
				{
					key = createdDirectoryItems.Keys.ElementAt(i);

					ReleaseObject(createdDirectoryItems[key]);
					createdDirectoryItems.Remove(key);
				}
				catch (Exception ex)
				{
					if (exceptionCount == 0)
						_logger?.LogError(ex, "OpticalMediaRecorder: Could not release [{Path}]: {ExceptionMessage}", key, ex.Message);

					++exceptionCount;
				}
			}

			if (exceptionCount > 0)
				_logger?.LogDebug("OpticalMediaRecorder: {ExceptionCount} exceptions caught in ReleaseDirectoryItems(...)", exceptionCount);
		}

		private void ReleaseFileItems(Dictionary<string, IFsiFileItem> createdFileItems)
		{
			int exceptionCount = 0;
			for (int i = createdFileItems.Keys.Count - 1; i >= 0; --i)
			{
				string key = null;
				try
				{
					key = createdFileItems.Keys.ElementAt(i);

					ReleaseObject(createdFileItems[key]);
					createdFileItems.Remove(key);
				}
				catch (Exception ex)
				{
					if (exceptionCount == 0)
						_logger?.LogError(ex, "OpticalMediaRecorder: Could not release [{Path}]: {ExceptionMessage}", key, ex.Message);

					++exceptionCount;
				}
			}

			if (exceptionCount > 0)
				_logger?.LogDebug("OpticalMediaRecorder: {ExceptionCount} exceptions caught in ReleaseFileItems(...)", exceptionCount);
		}

		private void ReleaseFileStreams(Dictionary<string, IStream> createdFileStreams)
		{
			int exceptionCount = 0;
			for (int i = createdFileStreams.Keys.Count - 1; i >= 0; --i)
			{
				string key = null;
				try
				{
					key = createdFileStreams.Keys.ElementAt(i);

					ReleaseObject(createdFileStreams[key]);
					createdFileStreams.Remove(key);
				}
				catch (Exception ex)
				{
					if (exceptionCount == 0)
						_logger?.LogError(ex, "OpticalMediaRecorder: Could not release [{Path}]: {ExceptionMessage}", key, ex.Message);

					++exceptionCount;
				}
			}

			if (exceptionCount > 0)
				_logger?.LogDebug("OpticalMediaRecorder: {ExceptionCount} exceptions caught in ReleaseFileStreams(...)", exceptionCount);
		}

		/// <summary>
		/// Drops every runtime reference to the COM object at once, so the wrapper must not be used
		/// afterwards.
		/// </summary>
		private static void ReleaseObject(object comObject)
		{
			Marshal.FinalReleaseComObject(comObject);
		}

		#endregion Releasing

		#region ExceptionConversion

		/// <summary>
		/// Maps the HRESULT of a failed IMAPI call to a WriteResult, grouping codes into canceled,
		/// no media, becoming ready, busy, invalid media, bad volume name and too little space; any
		/// other code is logged and gives UnhandledError.
		/// </summary>
		private WriteResult ConvertExceptionToWriteResultDuringWrite(COMException cex)
		{
			WriteResult result = WriteResult.UnhandledError;

			// ErrorCode is a signed int; casting to uint lets it match these literals, which lie
			// above Int32.MaxValue.
			switch ((uint)cex.ErrorCode)
			{ // Source: MSDN/IMAPI_FORMAT2_DATA_ERROR_CODE
				// Source/Updates: http://msdn.microsoft.com/en-us/library/windows/desktop/aa363441(v=vs.85).aspx
				case 0xC0AA0002:
					result = WriteResult.Canceled;
					break;

				case 0xC0AA0202:
					result = WriteResult.NoMediaInRecorder;
					break;

				case 0xC0AA0205:
					result = WriteResult.RecorderIsBecomingReady;
					break;

				case 0xC0AA0206:
				case 0xC0AA0207:
				case 0xC0AA020D:
				case 0xC0AA0210:
				case 0xC0AA0400:
				case 0xC0AA0500:
					result = WriteResult.RecorderIsBusy;
					break;

				case 0xC0AA0203:
				case 0xC0AA0204:
				case 0xC0AA0209:
				case 0xC0AA020E:
				case 0xC0AA020F:
				case 0xC0AA0406:
				case 0xC0AAB133:
				case 0xC0AAB150:
				case 0xC0AAB151:
				case 0xC0AAB159:
				case 0xC0AAB15B:
				case 0xC0AAB15C:
				case 0xC0AAB15D:
				case 0xC0AAB163:
					result = WriteResult.InvalidMedia;
					break;

				case 0xC0AAB104:
					result = WriteResult.InvalidVolumeName;
					break;

				case 0xC0AAB120:
				case 0xC0AAB121:
					result = WriteResult.InsufficientSpaceOnMedia;
					break;
				default:
					{
						LogUnhandledException(cex);

						result = WriteResult.UnhandledError;
						break;
					}
			}

			return result;
		}

		#endregion ExceptionConversion

		#region Writer Object Handling

		/// <summary>
		/// Releases the shared COM objects of the last Write, with dependent objects going before
		/// the recorder they use.
		/// </summary>
		private void ReleaseWriterObjects()
		{
			if (_discFormat != null)
			{
				Marshal.FinalReleaseComObject(_discFormat);
			}

			if (_imageResult != null)
			{
				Marshal.FinalReleaseComObject(_imageResult);
			}

			if (_image != null)
			{
				Marshal.FinalReleaseComObject(_image);
			}

			if (_recorder != null)
			{
				Marshal.FinalReleaseComObject(_recorder);
			}
		}

		/// <summary>
		/// Eject runs after exclusive access is released, and any failure, including a null
		/// recorder, is ignored.
		/// </summary>
		private void TryEjectMedia(WriteSettings writeSettings)
		{
			try
			{
				if (writeSettings.EjectAfterCompletion)
				{
					_recorder.EjectMedia();
				}
			}
			catch
			{
				// Don't care if fails (since we are throwing away the object)
			}
		}

		private void TryReleaseExclusiveAccess()
		{
			try
			{
				if (_recorder != null)
				{
					_recorder.ReleaseExclusiveAccess();
				}
			}
			catch
			{
				// Don't care if fails (since we are throwing away the object)
			}
		}

		#endregion Writer Object Handling
	}
}
