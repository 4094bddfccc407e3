/*
 * Request model naming hardware to prepare for a move. TimeoutSeconds is unchecked and defaults to
 * 0.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class PrepareMoveHardwareModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }
        public int TimeoutSeconds { get; set; }
    }
}
