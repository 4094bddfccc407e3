using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Provide export functionality
    /// </summary>
    public class DBExporter : IExporter
    {
        /// <summary>
        /// All state lives in this inner exporter; every member of this class passes straight
        /// through to it.
        /// </summary>
        private IDBExporter _dbExporter;

        /// <summary>
        /// Initialize a new instance of the DBExporter class.
        /// </summary>
        public DBExporter()
        {
            // Block format is always requested as true, in both constructors.
            _dbExporter = InternalCommandService.Instance.CreateDBExporter(true);
        }

        /// <summary>
        /// Initialize a new instance of the DBExporter class. (Obsolete - block formatting is not supported)
        /// </summary>
        /// <param name="blkFormat">Not used - block formatting is not supported</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "blkFormat",
             Justification = "Have to keep it for backward compatibility")]
        public DBExporter(bool blkFormat)
        {
            // The blkFormat argument is ignored; this constructor acts the same as the one with no
            // parameters.
            _dbExporter = InternalCommandService.Instance.CreateDBExporter(true);
        }

        /// <summary>
        /// Initialize this export 
        /// </summary>
        public virtual void Init()
        {
            // Init must be called before StartExport. After Close, the instance must not be used
            // again.
            _dbExporter.Init();
        }

        /// <summary>
        /// Close this export and release resources. Export must not be used again.
        /// </summary>
        public virtual void Close()
        {
            _dbExporter.Close();
        }

        /// <summary>
        /// Set or get the list of cameras that should be added to the exported database.
        /// </summary>
        public virtual List<Item> CameraList
        {
            get => _dbExporter.CameraList;
            set => _dbExporter.CameraList = value;
        }

        /// <summary>
        /// Set or get the list of audio sources that should be added to the exported database.
        /// </summary>
        public virtual List<Item> AudioList
        {
            get => _dbExporter.AudioList;
            set => _dbExporter.AudioList = value;
        }

        /// <summary>
        /// Set or get the list of metadata sources that should be added to the exported database.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists",
            Justification = "Following existing scheme")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Following existing scheme")]
        public virtual List<Item> MetadataList
        {
            get => _dbExporter.MetadataList;
            set => _dbExporter.MetadataList = value;
        }

        /// <summary>
        /// Set or get if the database should be compressed or not.
        /// </summary>
        public virtual bool Compression
        {
            get => _dbExporter.Compression;
            set => _dbExporter.Compression = value;
        }

        /// <summary>
        /// Set or get if the database should be encrypted and password protected.
        /// The password used is set or get via the Password property.
        /// </summary>
        public virtual bool Encryption
        {
            get => _dbExporter.Encryption;
            set => _dbExporter.Encryption = value;
        }

        /// <summary>
        /// Set or get the password that protects the database.
        /// </summary>
        public virtual string Password
        {
            get => _dbExporter.Password;
            set => _dbExporter.Password = value;
        }

        /// <summary>
        /// Set or get the viewer export paths to include in the exported database.
        /// </summary>
        public virtual string[] ViewerPaths
        {
            get => _dbExporter.ViewerPaths;
            set => _dbExporter.ViewerPaths = value;
        }

        /// <summary>
        /// Set or get the export path of the exported database.
        /// </summary>
        public virtual string Path
        {
            get => _dbExporter.Path;
            set => _dbExporter.Path = value;
        }

        /// <summary>
        /// Set or get if the export shall be stored to disk in the path defined by the Path property.
        /// </summary>
        public virtual bool ExportToDisk
        {
            get => _dbExporter.ExportToDisk;
            set => _dbExporter.ExportToDisk = value;
        }

        /// <summary>
        /// Set or get if the export shall be burned to an optical media burner with the drive letter defined by the MediaBurnerDriverLetter property.
        /// </summary>
        public virtual bool ExportToMediaBurner
        {
            get => _dbExporter.ExportToMediaBurner;
            set => _dbExporter.ExportToMediaBurner = value;
        }

        /// <summary>
        /// Set or get the drive letter of the optical media burner used when the ExportToMediaBurner property is set to true.
        /// </summary>
        public virtual char MediaBurnerDriverLetter
        {
            get => _dbExporter.MediaBurnerDriverLetter;
            set => _dbExporter.MediaBurnerDriverLetter = value;
        }

        /// <summary>
        /// Set or get the name of the exported database
        /// </summary>
        public virtual string ExportName
        {
            get => _dbExporter.ExportName;
            set => _dbExporter.ExportName = value;
        }

        /// <summary>
        /// Set or get the encryption strength
        /// </summary>
        public virtual EncryptionStrength EncryptionStrength
        {
            get => _dbExporter.EncryptionStrength;
            set => _dbExporter.EncryptionStrength = value;
        }

        /// <summary>
        /// Set or get if the exported database should include an export player.
        /// </summary>
        public virtual bool IncludePlayer
        {
            get => _dbExporter.IncludePlayer;
            set => _dbExporter.IncludePlayer = value;
        }

        /// <summary>
        /// Set or get if the exported database should be signed with a hash in order to verify that the database has not been modified.
        /// </summary>
        public virtual bool SignExport
        {
            get => _dbExporter.SignExport;
            set => _dbExporter.SignExport = value;
        }

        /// <summary>
        /// Set or get if the exported database should include bookmarks.
        /// </summary>
        public virtual bool IncludeBookmarks
        {
            get => _dbExporter.IncludeBookmarks;
            set => _dbExporter.IncludeBookmarks = value;
        }

        /// <summary>
        /// Set or get privacy mask for the exported database
        /// </summary>
        public virtual string PrivacyMask
        {
            get => _dbExporter.PrivacyMask;
            set => _dbExporter.PrivacyMask = value;
        }

        /// <summary>
        /// Set or get if the exported database should prevent that the database is being re-exported
        /// </summary>
        public virtual bool PreventReExport
        {
            get => _dbExporter.PreventReExport;
            set => _dbExporter.PreventReExport = value;
        }

        /// <summary>
        /// Start the export of video and/or audio from cameras on the managed server,
        /// between the specified start and end time
        /// </summary>
        /// <param name="start">Specifies the start time to export</param>
        /// <param name="end">Specifies the end time to export</param>
        /// <returns></returns>
        public virtual bool StartExport(DateTime start, DateTime end)
        {
            // The return value only shows whether the export started; follow with Progress, then
            // check LastError after EndExport.
            return _dbExporter.StartExport(start, end);
        }

        /// <summary>
        /// Returns the progress in percent of an ongoing export
        /// </summary>
        public virtual int Progress
        {
            get { return _dbExporter.Progress; }
        }

        /// <summary>
        /// Cancel an ongoing export
        /// </summary>
        public virtual void Cancel()
        {
            _dbExporter.Cancel();
        }

        /// <summary>
        /// Gets the last error (if any) from an export. 
        /// One of the DataExportResult constants values...
        /// </summary>
        public virtual int LastError
        {
            get { return _dbExporter.LastError; }
        }

        /// <summary>
        /// Gets the last error (if any) detailed info from an export. 
        /// </summary>
        public virtual int LastDetailedError
        {
            get => _dbExporter.LastDetailedError;
        }

        /// <summary>
        /// String representation of the result of the last export
        /// </summary>
        public virtual string LastErrorString
        {
            get { return _dbExporter.LastErrorString; }
        }

        /// <summary>
        /// Gets the last warning (if any) from an export
        /// </summary>
        public virtual int LastWarning
        {
            // This is the only member that checks the inner exporter for null; it then reports 0.
            get => _dbExporter?.LastWarning ?? 0;
        }

        /// <summary>
        /// Use this to signal that an export is done such that properties can be queried for information.
        /// </summary>
        public virtual void EndExport()
        {
            // Error and warning properties hold final values only after this call.
            _dbExporter.EndExport();
        }
    }
}
