/*
 * Declares one operation that refreshes license information for a single recorder, using a
 * hardware license count evaluator, a license snapshot and the recorder's hardware info.
 */
using System;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Platform.Definitions;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Logging;

namespace VideoOS.Server.Licensing
{
	/// <summary>
	/// Interface for updating license information.
	/// </summary>
	public interface ILicenseInfoUpdater
	{
		void UpdateLicenseInformation(Guid recorderId, IHardwareLicenseCountEvaluator hardwareLicenseCountEvaluator, ILicenseSnapshot licenseSnapshot,
			IHardwareInfo hardwareInfo);
	}
}
