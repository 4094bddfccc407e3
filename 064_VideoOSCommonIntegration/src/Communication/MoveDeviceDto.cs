/*
 * Carries one device move between two storages together with the step it has reached; the three
 * ids are fixed at construction.
 */
using System;

namespace VideoOS.Common.Integration.Communication
{
	/// <summary>
   /// DTO-class
   /// </summary>
   [Serializable]
    public class MoveDeviceDto
    {
		public MoveDeviceDto(Guid deviceId, Guid sourceStorageId, Guid newStorageId, MoveDeviceSteps step)
        {
            DeviceId = deviceId;
            SourceStorageId = sourceStorageId;
            NewStorageId = newStorageId;
            Step = step;
        }

		public Guid DeviceId { get; private set; }

		public Guid SourceStorageId { get; private set; }

		public Guid NewStorageId { get; private set; }

		/// <summary>
		/// Unlike the ids, Step has a public setter, so the same object can be advanced from step
		/// to step.
		/// </summary>
		public MoveDeviceSteps Step { get; set; }        
    }
}
