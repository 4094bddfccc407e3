using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;

namespace VideoOS.DatabaseUtility.MM025
{
    /// <summary>
    /// This class represents the MM025 Database.
    /// </summary>
    public unsafe partial class MM025Database : IDatabaseMetaData
    {
        Guid m_Id;
        IList<string> m_IndexFiles;

        CmDbSysDatabase* m_pVideoDatabase;
        CmDbSysAudioDatabase* m_pAudioDatabase;

        /// <summary>
        /// Gets the persistent identifier of this kind of database.
        /// </summary>
        /// <returns></returns>
        public Guid Identifier
        {
            get 
            { 
                // A new random Guid is made on the first read and kept for this instance only, so
                // another instance over the same files gets a different one.
                if (m_Id == Guid.Empty)
                    m_Id = Guid.NewGuid();
                return m_Id;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MM025Database"/> class.
        /// </summary>
        /// <param name="indexFiles">Index files to load.</param>
        public MM025Database(IList<string> indexFiles)
        {
            m_Id = Guid.Empty;
            m_IndexFiles = indexFiles;

            // Init database access classes
            m_pVideoDatabase = null;
            m_pAudioDatabase = null;
        }

        /// <summary>
        /// Determines whether this instance is open
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsOpen()
        {
            // Test if database has been opened successfully
            if (m_pVideoDatabase != null && m_pVideoDatabase->IsOpen())
                return true;
            // Only the video database decides the open state, and the audio pointer is not
            // checked.
            return false;
        }

        /// <summary>
        /// Accepts only names shaped like "cam_4.pqz". Splitting on '.' and '_' gives exactly three
        /// parts, so macAddress is "cam" and cameraNumber is 4. Any other shape returns false with
        /// empty outputs.
        /// </summary>
        bool ParseDatabasePath(String path, out String macAddress, out int cameraNumber)
        {
            if (!Path.GetExtension(path).Equals(".pqz", StringComparison.CurrentCultureIgnoreCase))
            {
                macAddress = "";
                cameraNumber = 0;
                return false;
            }
            String fileName = Path.GetFileName(path);
            string[] parts = fileName.Split(new char[] { '.', '_' });
            if (parts.Length != 3)
            {
                macAddress = "";
                cameraNumber = 0;
                return false;
            }
            macAddress = parts[0];
            try
            {
                // A non-numeric camera part throws instead of returning false.
                cameraNumber = int.Parse(parts[1]);
            }
            catch (FormatException ex)
            {
                throw new MM025UtilityException(String.Format("Illegal camera number format. Unable to parse: {0}.", path), MM025UtilityException.ErrorCode.SystemException, ex);
            }
            return true;
        }

        /// <summary>
        /// Releases the native database access classes.
        /// </summary>
        /// <param name="disposing"><c>true</c> when called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Release runs whether or not disposing is true, because the native pointers must also
            // be freed when called from the finalizer.
            ReleaseDatabases();
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from releasing the databases a second time.
            GC.SuppressFinalize(this);
        }

        ~MM025Database()
        {
            Dispose(false);
        }
    }

} // namespace VideoOS.DatabaseUtility.MM025
