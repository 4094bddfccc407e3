/*
 * Carries the archive storage id for an archiving command that also bears the inherited token.
 */
using System;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ActivateArchivingModel : CommandModelBase
    {
        public Guid ArchiveStorageId { get; set; }
    }
}
