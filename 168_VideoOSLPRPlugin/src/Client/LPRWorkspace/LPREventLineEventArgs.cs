/*
 * Event arguments that carry one LPR event line view model to the handlers of an event.
 */
using System;

using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
	public class LPREventLineEventArgs : EventArgs
	{
		public LPREventLineViewModel LprEventLineViewModel { get; set; }	
	}
}
