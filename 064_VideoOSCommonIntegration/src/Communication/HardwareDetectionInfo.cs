/*
 * A plain serializable holder for hardware detection inputs and the auto-detect result; every
 * property has a public getter and setter, and nothing is validated.
 */
using System;

namespace VideoOS.Common.Integration.Communication
{
	/// <summary>
    /// DTO-class for <see cref="HardwareDetectionInfo"/>.
    /// </summary>
    [Serializable]
    public class HardwareDetectionInfoDto
    {
        public Uri Uri { get; set; }

		public string ScanRangeXml { get; set; }

		public string Username { get; set; }

		public string Password { get; set; }

        public int DriverNumber { get; set; }

		public string AutoDetectResult { get; set; }
    }
}
