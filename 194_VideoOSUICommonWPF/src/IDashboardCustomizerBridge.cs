/*
 * Declares host-side hooks: server subscriptions by event type and source id, wrapped access calls
 * that report their outcome, and picker results.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;

namespace VideoOS.UI.Common.WPF
{
	public interface IServerSubscription
	{
		int SubscriptionType { get; set; }
		IEnumerable<int> EventTypes { get; set; }
		IEnumerable<Guid> Sources { get; set; }
	}

	public interface IHandledVmoAccess
	{
		/// <summary>
		/// The Action overload reports the Reactive Unit, since it has no value to return.
		/// </summary>
		ICheckResult<Unit> VmoAccess(Action functionObject);
		ICheckResult<T> VmoAccess<T>(Func<T> functionObject);
	}

	public interface IPickerChoice
	{
		string ChoiceXml { get; set; }
		string DisplayString { get; set; }
		/// <summary>
		/// ProcessPickerSelection copies this onto the picked entity's TypeId.
		/// </summary>
		Guid SelectionType { get; set; }
	}
}
