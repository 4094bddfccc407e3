using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Abstract base class for export of Camera, Audio and Metadata devicestreams to file.
    /// </summary>
    public abstract class IDBExporter
    {
        /// <summary>
        /// Begin export operation on the configured items for the time interval from
        /// <paramref name="start" /> to <paramref name="end" />.
        /// <see cref="Progress" /> reports the progress of export.
        /// The <see cref="Cancel" /> method can be used to abort the export operation.
        /// <see cref="LastError" /> reports the last error in the export operation
        /// and <see cref="LastErrorString" /> reports the last error as a human readable string.
        /// </summary>
        /// <returns>
        /// True if the operation was started without error, false otherwise.
        /// </returns>
        public abstract bool StartExport(DateTime start, DateTime end);

        /// <summary>
        /// Returns progress of export.
        /// </summary>
        public abstract int Progress { get; }

        /// <summary>
        /// Cancels the export operation.
        /// </summary>
        public abstract void Cancel();

        /// <summary>
        /// Return last error for the export operation.
        /// </summary>
        public abstract int LastError { get; }

        /// <summary>
        /// Return a more detailed error code from last error.
        /// </summary>
        public virtual int LastDetailedError { get { return 0; } }

        /// <summary>
        /// Return last warning.
        /// </summary>
        public virtual int LastWarning { get { return 0; } }

        /// <summary>
        /// Return the last error as a human readable string.
        /// </summary>
        public abstract string LastErrorString { get; }

        /// <summary>
        /// Ends the export operation.
        /// </summary>
        public abstract void EndExport();

        /// <summary>
        /// Gets or sets whether to export to disk
        /// </summary>
        public virtual bool ExportToDisk
        {
            // The base class stores this in a plain auto-property with no checks. It starts false,
            // and setting it never clears ExportToMediaBurner, so both targets can be true at
            // once.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to export to a media burner.
        /// </summary>
        public virtual bool ExportToMediaBurner
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the driver letter of the media burner to export to.
        /// </summary>
        public virtual char MediaBurnerDriverLetter
        {
            // This starts as '\0' until it is assigned. The base class accepts any char without
            // checking that it is a drive letter.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the disk name to export under.
        /// </summary>
        public virtual string ExportName
        {
            // This starts null. The base class keeps whatever string is assigned, including an
            // empty one, without validating it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to include a viewer in the export.
        /// </summary>
        public virtual bool IncludePlayer
        {
            // This starts false. The base class does not link it to ViewerPaths, which is a
            // separate abstract property.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the export is signed.
        /// </summary>
        public virtual bool SignExport
        {
            // This starts false. Unlike EncryptionStrength, which has an explicit initializer, the
            // boolean flags here rely on the default value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether bookmarks are to be included in the export.
        /// </summary>
        public virtual bool IncludeBookmarks
        {
            // This starts false. It is stored independently of the camera, audio and metadata
            // lists.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the privacy mask to use for the export.
        /// </summary>
        public virtual string PrivacyMask
        {
            // This starts null. The base class never parses the string, so its format is left to
            // whatever reads it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the export is prevented from being re exported at a later point.
        /// </summary>
        public virtual bool PreventReExport
        {
            // This starts false like the other flags here. Nothing in the base class ties it to
            // SignExport or Encryption.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the encryption strength to use for encrypting the export. Default is
        /// <see cref="VideoOS.Platform.Data.EncryptionStrength.AES256" />.
        /// </summary>
        public virtual EncryptionStrength EncryptionStrength { get; set; } = EncryptionStrength.AES256;

        /// <summary>
        /// Gets or sets whether compression should be used for the export.
        /// </summary>
        public abstract bool Compression { get; set; }

        /// <summary>
        /// Gets or sets whether the export should be encrypted using the password specified
        /// with the <see cref="Password" /> property.
        /// </summary>
        public abstract bool Encryption { get; set; }

        /// <summary>
        /// Gets or sets the password to use for encryption.
        /// </summary>
        public abstract string Password { get; set; }

        /// <summary>
        /// Gets or sets the list viewer paths to include in the export.
        /// </summary>
        public abstract string[] ViewerPaths { get; set; }

        /// <summary>
        /// Gets or sets the exporter path.
        /// </summary>
        public abstract string Path { get; set; }

        /// <summary>
        /// Gets or sets the list of cameras to export.
        /// </summary>
        public abstract List<Item> CameraList { get; set; }

        /// <summary>
        /// Gets or sets the list of audio devices to export.
        /// </summary>
        public abstract List<Item> AudioList { get; set; }

        /// <summary>
        /// Gets or sets the list of metadata to export.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Following existing scheme")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Following existing scheme")]
        public abstract List<Item> MetadataList { get; set; }

        /// <summary>
        /// Initializes IDBExporter for use.
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Closes IDBExporter.
        /// </summary>
        public abstract void Close();
    }
}
