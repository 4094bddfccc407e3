/*
 * Disposable timer contract with Start and Stop methods and an OnTimeEvent notification.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.PtzSessionController
{
	public interface IPtzSessionTimer : IDisposable
	{
		void Start();
		void Stop();
		event EventHandler OnTimeEvent;
	}
}
