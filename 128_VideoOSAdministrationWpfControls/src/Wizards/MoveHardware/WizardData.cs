/*
 * Holds the state shared by every move-wizard page: the chosen hardware, the destination recorder
 * and storage, the requested operations and the move outcome. Pages lock SynchronizationObject
 * around reads and writes. The copy constructor builds a separate instance from another one.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware {
	internal class WizardData {
		public readonly object SynchronizationObject = new object();

		private readonly IMoveHandler m_handler;

		public readonly HashSet<ObjectDetails> SelectedHardware = new HashSet<ObjectDetails>();
		public Guid? DestinationRecorderId;
		public Guid? DestinationStorageId;
		public bool MoveExecuted;
		/// <summary>
		/// Null until the move page finishes; it is then false only when the overall status is
		/// Error.
		/// </summary>
		public bool? HasMovedAnyHardware;
		public MoveOperations RequestedOperations;

		public WizardData(IMoveHandler handler) {
			m_handler = handler;
		}

		internal WizardData(WizardData other) {
			if (other == null) {
				throw new ArgumentNullException("other");
			}
			lock (SynchronizationObject) {
				m_handler = other.Handler;
				// The set is refilled item by item, so the copy gets its own set while the items
				// themselves are shared.
				foreach(var item in other.SelectedHardware){
					SelectedHardware.Add(item);
				}
				DestinationRecorderId = other.DestinationRecorderId;
				DestinationStorageId = other.DestinationStorageId;
				MoveExecuted = other.MoveExecuted;
				HasMovedAnyHardware = other.HasMovedAnyHardware;
				RequestedOperations = other.RequestedOperations;
			}
		}

		public IMoveHandler Handler {
			get {
				return m_handler;
			}
		}
	}
}
