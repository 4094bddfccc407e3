/*
 * Request model that names one archive storage by id, on top of the inherited call context and
 * token.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class ActivateArchiveModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid ArchiveStorageId { get; set; }
    }
}
