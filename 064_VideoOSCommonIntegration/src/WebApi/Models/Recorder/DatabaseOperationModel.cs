/*
 * Request model for a database operation on a recorder, with ids, a path and an archive
 * definition. None of its own properties carry a validation attribute, so any of them may be left
 * unset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class DatabaseOperationModel : CommandModelBase
    {
        public DatabaseOperationDto DatabaseOperation { get; set; }
        public Guid RecorderId { get; set; }
        public Guid DeviceId { get; set; }
        /// <summary>
        /// Both id sequences may be null, since nothing marks them as required.
        /// </summary>
        public IEnumerable<Guid> DeviceIds { get; set; }
        public IEnumerable<Guid> TrackIds { get; set; }
        public Guid StorageId { get; set; }
        public Guid ArchiveId { get; set; }
        public string Path { get; set; }
        public bool NewPath { get; set; }
        public string ArchiveDefinition { get; set; }
    }
}
