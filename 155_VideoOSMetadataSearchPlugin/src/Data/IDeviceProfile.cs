/*
 * Turns one metadata frame string and its timestamp into an IMetadataFrame.
 */
using System;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    interface IDeviceProfile
    {
        IMetadataFrame Parse(string metadataFrame, DateTime dateTime);
    }
}
