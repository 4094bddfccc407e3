using System;
using System.IO;
using VideoOS.Mobile.Http.FileSystem;
using VideoOS.Platform.Live;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    /// <summary>
    /// Encapsulates a single video segment and implements the IFile interface to make it servable over http
    /// </summary>
    internal class VirtualSegment : IFile
    {
        /// <summary>
        /// The information about this segment - always available.
        /// </summary>
        public SegmentInformation SegmentInformation;

        /// <summary>
        /// The in-memory content of the segment
        /// </summary>
        public Byte[] Content
        { get; private set; }

        /// <summary>
        /// The filename of the segment
        /// </summary>
        public string FileName
        { get; private set; }

        /// <summary>
        /// Additional Status data regarding the live stream
        /// </summary>
        public LiveStatusEventArgs LiveStatusEventArgs { get; set; }

        private VirtualSegment()
        {
            // SegmentInformation is never null for an instance, though Create replaces it with the
            // value passed in.
            SegmentInformation = new SegmentInformation();
        }

        #region IResource Members

        public Stream Stream
        {
            get
            {
               
                try
                {
                    // Each call wraps the same Content array in a new stream, so a segment can be
                    // served more than once. A null Content gives null.
                    return new MemoryStream(Content);

                }
                catch {
                    return null;
                }
            }
        }

        public bool Download
        {
            get { return true; }
        }

        public bool AllowXframe
        {
            get { return false; }
        }

        public bool NoDownload
        {
            get { return false; }
        }
        #endregion IResource member

        #region IFile members

        public Types Type
        {
            get { return Types.File; }
        }

        public string Name
        {
            get { return FileName; }
        }

        #endregion IFile members

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion IDisposable Members

        /// <summary>
        /// Creates virtual segment based on the content and other information
        /// </summary>
        /// <param name="content">Byte array of the actual segment Content</param>
        /// <param name="segmentInformation">The meta information regarding the segment</param>
        /// <returns></returns>
        public static VirtualSegment Create(byte[] content, SegmentInformation segmentInformation)
        {
            // FileName is copied at creation; changing SegmentInformation.FileName later does not
            // rename the segment.
            var virtSeg = new VirtualSegment
            {
                Content = content,
                SegmentInformation = segmentInformation,
                FileName = segmentInformation.FileName,
            };

            return virtSeg;
        }

    }
}
