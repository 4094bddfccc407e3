/*
 * Base for the recorder command requests. Each derived model inherits a required call context and
 * a token marked RequiredNonemptyGuid.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public abstract class CommandModelBase
    {
        [Required]
        public CommunicationCallContextDto CallContext { get; set; }

        [RequiredNonemptyGuid]
        public Guid Token { get; set; }
    }
}
