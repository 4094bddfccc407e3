/*
 * Declares a thumbnail cache that stores ThumbData and looks it up by camera id and request time.
 */
using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    public interface IThumbCache
    {
        void Reset();
        void SetThumb(ThumbData thumbData);
        ThumbData GetThumb(Guid cameraId, DateTime requestTime);
        void Close();
    }
}
