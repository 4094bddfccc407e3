/*
 * Disposable activation contract: activation with credentials, queued automatic activation with
 * its next time and last error, and a failure event.
 */
using System;
using VideoOS.Licensing;

namespace VideoOS.Server.Licensing
{
	internal interface IActivationManager : IDisposable
	{
		event EventHandler AutomaticActivationFailedEventHandler;

		bool IsActivationQueued { get; }

		bool SystemActivation { get; set; }

		LicenseException LastAutomaticActivationError { get; }

		DateTime NextActivation { get; }

		void ActivateLicense(string userName, string password);

		bool QueryAutomaticLicenseActivationEnabled();

		void QueueAutomaticActivation();
	}
}
