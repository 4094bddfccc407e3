/*
 * Holds a camera's Guid and display name as a plain settable pair.
 */
using System;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
	public class CameraParams
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
	}
}
