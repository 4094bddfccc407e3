/*
 * Defines the contract for converting a playback read response into a browse media response.
 */
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.DriverFrameworkShared;

namespace VideoOS.IO.Drivers.Data
{
    internal interface IMediaDataReader
    {
        DriverBrowseMediaResponse GetMediaData(PlaybackReadResponse data);
    }
}
