using System;
using System.IO;
using System.Runtime.InteropServices;

namespace VideoOS.DatabaseUtility.MM025
{
    /// <summary>
    /// The half of <see cref="MM025Database"/> that drives the native CmDbSys reader: one video and
    /// one audio database over the index files.
    /// </summary>
    public unsafe partial class MM025Database
    {
        /// <summary>
        /// Opens the video and the audio database over every index file. The audio database is
        /// optional, so only the video database decides the result.
        /// </summary>
        /// <exception cref="MM025UtilityException">An index file is missing or is not named as an
        /// MM025 index file ("mac_camera.pqz").</exception>
        public virtual bool Open()
        {
            ReleaseDatabases();
            if (m_IndexFiles == null || m_IndexFiles.Count == 0)
                throw new MM025UtilityException("No index files to open.", MM025UtilityException.ErrorCode.MissingIndexFile);

            m_pVideoDatabase = (CmDbSysDatabase*)Marshal.AllocHGlobal(sizeof(CmDbSysDatabase));
            *m_pVideoDatabase = new CmDbSysDatabase();
            m_pAudioDatabase = (CmDbSysAudioDatabase*)Marshal.AllocHGlobal(sizeof(CmDbSysAudioDatabase));
            *m_pAudioDatabase = new CmDbSysAudioDatabase();

            bool opened = true;
            foreach (string indexFile in m_IndexFiles)
            {
                String macAddress;
                int cameraNumber;
                if (!File.Exists(indexFile))
                    throw new MM025UtilityException(String.Format("Index file not found: {0}.", indexFile), MM025UtilityException.ErrorCode.MissingIndexFile);
                if (!ParseDatabasePath(indexFile, out macAddress, out cameraNumber))
                    throw new MM025UtilityException(String.Format("Not an MM025 index file: {0}.", indexFile), MM025UtilityException.ErrorCode.IllegalIndexFile);

                opened &= m_pVideoDatabase->Open(indexFile, macAddress, cameraNumber);
                m_pAudioDatabase->Open(indexFile, macAddress, cameraNumber);
            }
            return opened;
        }

        public virtual bool Close()
        {
            ReleaseDatabases();
            return true;
        }

        /// <summary>
        /// The first and last time of a single time-slice index file (the client's offline sources read it); false when
        /// the database does not open.
        /// </summary>
        public static bool GetDatabaseTimeSlice(string indexFile, out DateTime beginTime, out DateTime endTime)
        {
            beginTime = DateTime.MinValue;
            endTime = DateTime.MinValue;
            var database = new MM025Database(new System.Collections.Generic.List<string> { indexFile });
            try
            {
                return database.Open() && database.m_pVideoDatabase->GetTimeSlice(out beginTime, out endTime);
            }
            finally
            {
                database.Close();
            }
        }

        public SequencesResponse[] SequencesGetAroundWithSpan(SequenceType sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            CheckOpen();
            return m_pVideoDatabase->SequencesGetAroundWithSpan(sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }

        public TimelineResponse[] GetTimeLineInformation(MediaType mediaType, TimeLineInformationType activityType, DateTime beginTime, TimeSpan resolution, int count)
        {
            CheckOpen();
            if (mediaType == MediaType.Audio)
            {
                if (!m_pAudioDatabase->IsOpen())
                    throw new MM025UtilityException("The database holds no audio.", MM025UtilityException.ErrorCode.DatabaseStateException);
                return m_pAudioDatabase->GetTimeLineInformation(activityType, beginTime, resolution, count);
            }
            return m_pVideoDatabase->GetTimeLineInformation(activityType, beginTime, resolution, count);
        }

        void CheckOpen()
        {
            if (!IsOpen())
                throw new MM025UtilityException("The database is not open.", MM025UtilityException.ErrorCode.DatabaseStateException);
        }

        /// <summary>
        /// Closes and frees both native databases; safe to call more than once.
        /// </summary>
        void ReleaseDatabases()
        {
            if (m_pVideoDatabase != null)
            {
                m_pVideoDatabase->Close();
                Marshal.FreeHGlobal((IntPtr)m_pVideoDatabase);
                m_pVideoDatabase = null;
            }
            if (m_pAudioDatabase != null)
            {
                m_pAudioDatabase->Close();
                Marshal.FreeHGlobal((IntPtr)m_pAudioDatabase);
                m_pAudioDatabase = null;
            }
        }
    }
}
