/*
 * Names a target recorder, marked RequiredNonemptyGuid, and a sequence of track ids that is not
 * validated and may be null.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class FilterTrackIdsModel
    {
        [RequiredNonemptyGuid]
        public Guid TargetRecorderId { get; set; }
        public IEnumerable<Guid> TrackIds { get; set; }
    }
}
