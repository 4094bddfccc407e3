/*
 * Serves video segments through the HTTP file-system interfaces as a two-level folder. The root
 * instance turns a camera GUID name into a per-camera folder, and that folder looks up segment
 * names through the shared SegmentationServer. The _playback flag, copied to each child, chooses
 * between live and playback cameras at both levels. Only name lookup works, because the listing,
 * index and add/remove members throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Http.FileSystem;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    /// <summary>
    /// The main folder for segments
    /// </summary>
    internal class SegmentsFolder : IFolder
    {
        private Types _type;
        private SegmentationServer _segmentationServer;
        private Guid _cameraId;
        private bool _playback;

        public SegmentsFolder(bool playback = false)
        {
            _type = Types.Folder;
            _segmentationServer = SegmentationServer.Instance;
            _cameraId = Guid.Empty;
            _playback = playback;
        }

        /// <summary>
        /// Called only by the indexer, and chains to the public constructor so the type, server and
        /// flag are set before the camera id.
        /// </summary>
        private SegmentsFolder(Guid cameraId, bool playback = false) : this(playback)
        {
            _cameraId = cameraId;
        }

        public void AddItem(IResource item)
        {
            throw new NotImplementedException();
        }

        public void RemoveItem(IResource item)
        {
            throw new NotImplementedException();
        }

        public IResource this[string name]
        {
            get
            {
                // A non-empty id marks a per-camera folder, so the name is a segment file name,
                // and an unknown segment gives null.
                if (Guid.Empty != _cameraId)
                    return _segmentationServer.GetSegment(_cameraId, name, _playback);

                Guid cameraGuid;
                // At the root, a name that parses as a GUID of a known camera gives a child
                // folder, and any other name gives null.
                if (Guid.TryParse(name, out cameraGuid) && _segmentationServer.ContainsCamera(cameraGuid, _playback))
                    return new SegmentsFolder(cameraGuid, _playback);

                return null;
            }
        }

        public IEnumerable<IResource> Items
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<IResource> GetItems(Types types)
        {
            throw new NotImplementedException();
        }

        public IFile Index
        {
            get { throw new NotImplementedException(); }
        }

        public Types Type
        {
            get { return _type; }
        }

        public string Name
        {
            get { return String.Empty; }
        }

        public void Dispose()
        {
        }
    }
}
