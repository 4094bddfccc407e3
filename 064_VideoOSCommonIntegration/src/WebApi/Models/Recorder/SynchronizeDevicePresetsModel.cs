/*
 * Request model naming both the device and the recorder whose presets are synchronized; both ids
 * are marked RequiredNonemptyGuid.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class SynchronizeDevicePresetsModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid DeviceId { get; set; }

        [RequiredNonemptyGuid]
        public Guid RecorderId { get; set; }
    }
}
