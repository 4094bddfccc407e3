/*
 * Declares a lookup that returns the appointments found on a given day.
 */
using System;

namespace VideoOS.Common.SharedTimeProfile
{
	interface IAppointmentDay
	{
		TimeProfileAppointmentDay GetAppointments(DateTime day);
	}
}
