/*
 * Derives a Guid from device id, object id, start and end time.
 */
using System;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    interface IIdGenerator
    {
        Guid CreateGuid(string deviceId, string objectId, DateTime startTime, DateTime endTime);
    }
}
