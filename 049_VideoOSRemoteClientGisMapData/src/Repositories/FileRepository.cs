/*
 * Keeps a repository's payload as a folder of files under the application data cache and turns it
 * into one zip byte array and back. Saving goes Save, then base Save, then GetDataAsync, which
 * zips every top-level file of SourceDirectory in memory. Loading goes LoadAsync, then base
 * LoadAsync, which sets Id before calling SetDataAsync, so SourceDirectory already points at the
 * loaded repository's folder when UnzipDataFiles runs on a worker thread. PrimaryFileName,
 * FileNames and OriginalPath travel as extra datagram fields and mark the object dirty when they
 * change.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Repositories
{
    [Datagram(typeof(FileRepositoryData))]
    public abstract class FileRepository : Repository
    {
        #region Private Fields


        private string _primaryFileName;
        private string[] _fileNames;
        private string _originalPath;

        #endregion Private Fields

        #region Constructor

        public FileRepository(MapLayer hostMapLayer)
            : base(hostMapLayer)
        {
        }

        #endregion Constructor
        private async Task<byte[]> ZipDataFilesAsync(CancellationToken token)
        {
            var retVal = await ZipDataFilesAsync(token, SourceDirectory);
            return retVal;
        }

        /// <summary>
        /// Zips the data files asynchronous.
        /// </summary>
        /// <param name="token">The token.</param>
        public static async Task<byte[]> ZipDataFilesAsync(CancellationToken token, string sourceDirectory)
        {
            using (var ms = new MemoryStream())
            {
                // A missing folder yields an archive with no entries, and EnumerateFiles is not
                // recursive, so subfolders are never packed.
                var fList = Directory.Exists(sourceDirectory) ? Directory.EnumerateFiles(sourceDirectory) : new string[0];
                // leaveOpen is true so the memory stream outlives the archive; disposing the
                // archive writes the zip's central directory, which is why the bytes are read only
                // after this block ends.
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Create,true))
                {
                    foreach (var fName in fList)
                    {
                        // Entries are named by file name alone, so the archive is flat.
                        var entry = archive.CreateEntry(Path.GetFileName(fName));
                        using (var stream = entry.Open())
                        {
                            using (var fs = File.OpenRead(fName))
                            {
                                // 81920 is the copy buffer size in bytes; the token can cancel the
                                // copy partway through a file.
                                await fs.CopyToAsync(stream, 81920, token);
                            }
                        }
                    }
                }

                ms.Seek(0, SeekOrigin.Begin);
                return ms.ToArray();
            }
        }

        private void UnzipDataFiles(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Read, true))
                {
                    try
                    {
                        foreach (var entry in archive.Entries)
                        {
                            // The folder is created only when the archive has at least one entry.
                            if (!Directory.Exists(SourceDirectory))
                            {
                                Directory.CreateDirectory(SourceDirectory);
                            }

                            // A file that is already in the folder is left as it is, so a cached
                            // copy wins over the archived one.
                            if (!File.Exists(Path.Combine(SourceDirectory, entry.Name)))
                            {
                                entry.ExtractToFile(Path.Combine(SourceDirectory, entry.Name), true);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is stored on the parent layer instead of being thrown;
                        // extraction stops at the failing entry and files written before it stay
                        // on disk.
                        Parent.LastFetchException = e;
                    }
                }
            }

        }

        protected override async Task<byte[]> GetDataAsync(UIContext context)
        {
            var retVal= await ZipDataFilesAsync(context.Token);
            return retVal;
        }

        protected override async Task SetDataAsync(byte[] data, UIContext context)
        {
            // If the token is already cancelled, Task.Run does not start the extraction; once it
            // has started, the token is not checked again.
            await Task.Run(() =>

            {
                UnzipDataFiles(data);
            }, context.Token);
        }

        #region Public properties



        [Datafield]
        public string PrimaryFileName
        {
            get => _primaryFileName;
            // The result of SetProperty is ORed in, so assigning an equal value never clears a
            // pending dirty flag.
            set => IsDirty |= SetProperty(ref _primaryFileName, value, nameof(PrimaryFileName));
        }

        [Datafield]
        public string[] FileNames
        {
            get => _fileNames;
            set => IsDirty |= SetProperty(ref _fileNames, value, nameof(FileNames));
        }

        [Datafield]
        public string OriginalPath
        {
            get => _originalPath;
            set => IsDirty |= SetProperty(ref _originalPath, value, nameof(OriginalPath));
        }

        /// <summary>
        /// Example: the folder is the cache folder name joined with the Id, turned into an
        /// application data path, so each repository instance has its own folder.
        /// </summary>
        public string SourceDirectory => ApplicationDataPath.BuildApplicationDataFilePath(System.IO.Path.Combine(GisMapCacheHelpers.GisMapCacheFolderName, Id.ToString()));

        #endregion Public properties

        #region Public methods

        public override async Task<bool> LoadAsync([NotNull] object datagram, UIContext context)
        {
            if (datagram == null) throw new ArgumentNullException(nameof(datagram));
            // A datagram of any other type is rejected with ArgumentNullException.
            if (!(datagram is FileRepositoryData data)) throw new ArgumentNullException(nameof(data));
            var retVal = await base.LoadAsync(datagram, context);
            PrimaryFileName = data.PrimaryFileName;
            FileNames = data.FileNames;
            OriginalPath = data.OriginalPath;
            // The setters above set IsDirty, so it is cleared again to mark the object as just
            // loaded.
            IsDirty = false;
            return retVal;
        }

        public override async Task<object> Save(UIContext context)
        {
            // Relies on the base creating a FileRepositoryData for this type; the base also zips
            // the folder into the Data field.
            var data = await base.Save(context) as FileRepositoryData;
            data.PrimaryFileName = PrimaryFileName;
            data.FileNames = FileNames;
            data.OriginalPath = OriginalPath;
            IsDirty = false;
            return data;
        }

        #endregion Public methods
    }
}
