using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using VideoOS.RemoteClient.GisMapData.Annotations;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.GisMapData.Common
{
	/// <summary>
	/// An ObservableCollection that can batch changes into one notification. It raises
	/// CollectionChanged on the captured dispatcher's thread.
	/// </summary>
	public class BulkObservableCollection<T> : ObservableCollection<T>
	{
		/// <summary>
		/// If _suppressNotification is false, then normal OnCollectionChanged will be called
		/// for each added (or removed) item in a range.
		/// If _suppressNotification is true, OnCollectionChanged will not be called, allowing multiple add / remove without individual notifications
		/// After a range has been added (or removed), OnCollectionChanged should then typically be used
		/// to force a reset of for example a list or a map.
		///  
		/// Use this when only want one notification of the change, for instance if you need to add 100 items, 
		/// AddStuff(100 items)
		/// then an update notification will occur for every addition. Set _suppressCollectionChanged to true, 
		/// then call OnCollectionChanged because you know that all the items have already been added and you want 
		/// to respond to the update as a single bulk update instead of 100 seperate updates. 
		/// This sort of thing is great for binding in WPF.
		/// </summary>
		private bool _suppressNotifications;

		/// <summary>
		/// This is static per closed generic type. It is captured once, when that type is first
		/// used, from the application dispatcher if one exists, otherwise from the first thread
		/// that touches it.
		/// </summary>
		[NotNull]
		internal static Dispatcher _dispatcher;

		/// <summary>
		/// Static constructor
		/// </summary>
		static BulkObservableCollection()
		{
			// Without a WPF Application, the current thread's dispatcher is used. Notifications
			// then go to whichever thread first used this type.
			if (System.Windows.Application.Current != null)
				_dispatcher = System.Windows.Application.Current.Dispatcher;
			else
				_dispatcher = Dispatcher.CurrentDispatcher;
		}


		/// <summary>
		/// Normal constructor
		/// </summary>
		public BulkObservableCollection() {}


		public BulkObservableCollection(IEnumerable<T> collection) : base(collection) { }


		/// <summary>
		/// When set, events are raised on the calling thread even off the UI thread. This affects
		/// every collection of the same element type.
		/// </summary>
		internal static bool _forceSynchronousNotifications;

		/// <summary>
		/// BulkObservableCollection will call base.OnCollectionChanged on the main thread if needed
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// Suppressed notifications are dropped, not queued. Callers must raise a summary event
			// themselves once suppression ends.
			if (_suppressNotifications) return;
			// Off the UI thread the event is posted, not raised. Handlers may run after further
			// changes, so the args can describe a state that is already stale.
			if (_dispatcher.CheckAccess() || _forceSynchronousNotifications)
			{
				// The calling thread is the UI-thread
				base.OnCollectionChanged(e);
			}
			else
			{
				// The calling thread is not the UI-thread
				_dispatcher.InvokeAsync(() => base.OnCollectionChanged(e));
			}
		}

		/// <summary>
		/// Returns the previous state, so the caller can restore it afterwards instead of forcing
		/// it to false.
		/// </summary>
		internal bool SuppressNotifications(bool newState)
		{
			var returnValue = _suppressNotifications;
			_suppressNotifications = newState;
			return returnValue;
		}

		/// <summary>
		/// Adds the given collection to the end of the collection. Throws ArgumentNullException
		/// if <paramref name="range"/> is null.
		/// Raises only one <see cref="System.Collections.ObjectModel.ObservableCollection{T}.CollectionChanged"/>
		/// with action = <see cref="NotifyCollectionChangedAction.Add"/>
		/// </summary>
		[DebuggerStepThrough]
		public void AddRange([NotNull]IEnumerable<T> range)
		{
			AddRange(range, NotifyCollectionChangedAction.Add);
		}

		/// <summary>
		/// Adds the given collection to the end of the collection. Throws ArgumentNullException
		/// if <paramref name="range"/> is null.
		/// Raises only one <see cref="System.Collections.ObjectModel.ObservableCollection{T}.CollectionChanged"/> notification
		/// </summary>
		[DebuggerStepThrough]
		public void AddRange([NotNull]IEnumerable<T> range, NotifyCollectionChangedAction notificationAction)
		{
			if (range == null)
			{
				throw new ArgumentNullException(nameof(range));
			}

			if (notificationAction != NotifyCollectionChangedAction.Add &&
				notificationAction != NotifyCollectionChangedAction.Reset)
			{
				throw new InvalidOperationException("Only notification action of type Add or Reset is valid");
			}

			// The earlier state is restored, not plain false, so nested suppression (for example
			// inside a NotificationsAutoresetSwitch) keeps holding.
			var wasSuppressedEarlier = _suppressNotifications;

			_suppressNotifications = true;

			var addedItems = new List<T>();

			try
			{
				// If enumeration or an Add throws, the items already added stay in the collection.
				// No notification is raised for them.
				foreach (var item in range)
				{
					Add(item);
					addedItems.Add(item);
				}
			}
			finally
			{
				_suppressNotifications = wasSuppressedEarlier;
			}

			// Only send notification if item(s) were added (and notifications weren't suppressed)
			if (addedItems.Any())
			{
				// Reset tells listeners to reload everything. An Add event lists all the items,
				// e.g. 100 items give one event carrying 100 items.
				var changedNotification = notificationAction == NotifyCollectionChangedAction.Add
					? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedItems)
					: new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
				// This is still dropped if the caller had suppression on before the call.
				OnCollectionChanged(changedNotification);
			}
		}

		/// <summary>
		/// Removes the given set of items from the collection. Throws ArgumentNullException
		/// if <paramref name="range"/> is null.
		/// Raises only one <see cref="System.Collections.ObjectModel.ObservableCollection{T}.CollectionChanged"/>
		/// with action = <see cref="NotifyCollectionChangedAction.Reset"/>
		/// </summary>
		[DebuggerStepThrough]
		public void RemoveRange([NotNull]IEnumerable<T> range)
		{
			RemoveRange(range, NotifyCollectionChangedAction.Reset);
		}

		/// <summary>
		/// Removes the given set of items from the collection. Throws ArgumentNullException
		/// if <paramref name="range"/> is null.
		/// Raises only <see cref="System.Collections.ObjectModel.ObservableCollection{T}.CollectionChanged"/>
		/// with action = <paramref name="notificationAction"/> if item(s) were removed 
		/// </summary>
		[DebuggerStepThrough]
		public void RemoveRange([NotNull]IEnumerable<T> range, NotifyCollectionChangedAction notificationAction)
		{
			if (range == null)
			{
				throw new ArgumentNullException(nameof(range));
			}

			// Only Remove and Reset are accepted here.
			if (notificationAction != NotifyCollectionChangedAction.Remove &&
			notificationAction != NotifyCollectionChangedAction.Reset)
			{
				throw new InvalidOperationException("Only notification action of type Add or Reset is valid");
			}

			var wasSuppressedEarlier = _suppressNotifications;

			_suppressNotifications = true;

			var removedItems = new List<T>();

			try
			{
				foreach (var item in range)
				{
					// Remove returns false for an item that is not present. The item is still
					// recorded, so Remove events may list items that were never in the collection.
					Remove(item);
					removedItems.Add(item);
				}
			}
			finally
			{
				_suppressNotifications = wasSuppressedEarlier;
			}

			// Only send notification if item(s) were removed (and notifications weren't suppressed)
			if (removedItems.Any())
			{
				var changedNotification = notificationAction == NotifyCollectionChangedAction.Remove
					? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItems)
					: new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
				// With Remove, the args carry no index, only the item list.
				OnCollectionChanged(changedNotification);
			}
		}


		/// <summary>
		/// Meant for a using block. Disposing restores the suppression state that was in effect
		/// before the switch.
		/// </summary>
		public NotificationsAutoresetSwitch SwitchNotification(bool suppressNotifications)
		{
			return new NotificationsAutoresetSwitch(this, suppressNotifications);
		}


		public sealed class NotificationsAutoresetSwitch : IDisposable
		{
			[NotNull] private readonly BulkObservableCollection<T> _hostCollection;
			private readonly bool _supressNotificationsOrigState;

			internal NotificationsAutoresetSwitch([NotNull] BulkObservableCollection<T> hostCollection, bool suppressNotifications)
			{
				if (hostCollection == null)
				{
					throw new ArgumentNullException(nameof(hostCollection));
				}
				_hostCollection = hostCollection;
				// The original state is captured here and restored in Dispose. Nested switches
				// unwind correctly only if they are disposed in reverse order.
				_supressNotificationsOrigState = _hostCollection.SuppressNotifications(suppressNotifications);
			}
			#region IDisposable Members

			public void Dispose()
			{
				_hostCollection.SuppressNotifications(_supressNotificationsOrigState);
			}

			#endregion
		}
	}
}
