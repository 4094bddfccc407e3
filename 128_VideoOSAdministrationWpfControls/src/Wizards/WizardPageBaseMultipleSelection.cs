using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.WpfControls.Mvvm;


namespace VideoOS.Administration.WpfControls.Wizards
{
	/// <summary>
	/// This class represents a selection page that handles multiple selection.
	/// </summary>
	/// <typeparam name="T">Type of selectable item</typeparam>
	public abstract class WizardPageBaseMultipleSelection<T> : WizardPageBaseViewModel, IMultipleSelectionHandler
	{
		/// <summary>
		/// The set of items offered on the page. It is rebuilt on every NavigatingTo, and a
		/// selection is kept only for members of this set.
		/// </summary>
		private readonly HashSet<T> m_items = new HashSet<T>();
		private readonly List<T> m_selectedItems = new List<T>();
		private readonly object m_selectionSyncRoot = new object();
		private readonly WizardPageBaseMultipleSelection.Behaviors m_behavior;
		/// <summary>
		/// Null means a partial selection. True means every item is selected, and false means none
		/// is.
		/// </summary>
		private bool? m_allItemsSelected;
		/// <summary>
		/// The selection captured at Deactivated. NavigatingAway hands it to ProcessSelection. It
		/// is null from Activated until the next Deactivated.
		/// </summary>
		private T[] m_selectionSnapshot;

		/// <summary>
		/// Initializes a new instance of the <see cref="WizardPageBaseMultipleSelection{T}"/> class.
		/// </summary>
		protected WizardPageBaseMultipleSelection(WizardPageBaseMultipleSelection.Behaviors behavior)
		{
			m_behavior = behavior;
		}

		/// <summary>
		/// Gets the list of available items.
		/// </summary>
		/// <value>The available items.</value>
		public IEnumerable<T> Items
		{
			get { return m_items; }
		}

		/// <summary>
		/// Gets or sets all items selected flag.
		/// This property is used to implement three states check box logic.
		/// </summary>
		public bool? AllItemsSelected
		{
			get { return m_allItemsSelected; }
			set
			{
				// The check compares the requested state, before null is turned into false. So
				// setting null while already false does nothing.
				if (m_allItemsSelected == value)
				{
					return;
				}

				// Clicking an indeterminate box asks for null. It is treated as clearing the
				// selection.
				if (value == null)
				{
					value = false;
				}

				// NOTE : Modifying a tri-state check box will always result in one of two possible states
				// Having all items selected or having no items selected
				if (value == true)
				{
					SetSelection(m_items, m_items.Count);
				}
				else
				{
					SetSelection(null, 0);
				}
			}
		}

		/// <summary>
		/// Gets the currently selected items.
		/// </summary>
		/// <value>The currently selected items.</value>
		public IEnumerable<T> SelectedItems
		{
			get { return m_selectedItems; }
		}

		/// <summary>
		/// Called when navigation to the page is requested.
		/// </summary>
		/// <param name="args"><see cref="WizardNavigatingArgs"/> instance containing the event data.</param>
		protected internal override void NavigatingTo(WizardNavigatingArgs args)
		{
			base.NavigatingTo(args);

			// The page stays Busy while InitializeContents runs. The SetSelection call below
			// settles the final status.
			CurrentStatus = PageStatus.Busy;

			IDictionary<T, bool> itemsDictionary;

			// Both lists are cleared before InitializeContents so that the override never sees a
			// stale selection.
			lock (m_selectionSyncRoot)
			{
				m_items.Clear();
				m_selectedItems.Clear();
			}

			// A null result is treated as an empty page. The selection then ends up empty and the
			// page status Invalid.
			itemsDictionary = InitializeContents() ?? new Dictionary<T, bool>(0);
			var selectedItems = new List<T>(itemsDictionary.Count);

			lock (m_selectionSyncRoot)
			{
				foreach (var kvp in itemsDictionary)
				{
					m_items.Add(kvp.Key);

					if (kvp.Value)
					{
						selectedItems.Add(kvp.Key);
					}
				}
			}

			// The selected items go through SetSelection so that AllItemsSelected,
			// SelectionChanged and the page status are worked out in one place.
			SetSelection(selectedItems, selectedItems.Count);
		}

		/// <summary>
		/// Called when page becomes active.
		/// </summary>
		protected internal override void Activated()
		{
			base.Activated();
			lock (m_selectionSyncRoot)
			{
				// The snapshot is dropped on activation, so a stale selection from an earlier
				// visit is never processed.
				m_selectionSnapshot = null;
			}
		}

		/// <summary>
		/// Called when the page is no longer active, and a new page is about to be activated.
		/// </summary>
		protected internal override void Deactivated()
		{
			base.Deactivated();
			lock (m_selectionSyncRoot)
			{
				// The selection is copied here because m_selectedItems may be changed again before
				// NavigatingAway runs.
				m_selectionSnapshot = m_selectedItems.ToArray();
			}
		}

		/// <summary>
		/// Called when navigating away from the current page is about to happen.
		/// </summary>
		/// <param name="args"><see cref="WizardNavigatingArgs"/> instance containing the event data.</param>
		protected internal override void NavigatingAway(WizardNavigatingArgs args)
		{
			T[] preSelection = null;

			lock (m_selectionSyncRoot)
			{
				preSelection = m_selectionSnapshot;
			}

			// ProcessSelection may receive null if Deactivated has not run since the last
			// Activated.
			ProcessSelection(preSelection);
			base.NavigatingAway(args);
		}

		/// <summary>
		/// When overriden, calculates the list of items and current selection based on the current
		/// wizard state.
		/// </summary>
		/// <returns>Dictionary with available items. Each key represents an available item. Its corersponding dictionary value indicates wheter item is currently selected or not.</returns>
		protected abstract IDictionary<T, bool> InitializeContents();

		private void SetAllItemsSelectedValueAndNotify(bool? value)
		{
			if (m_allItemsSelected == value)
			{
				return;
			}

			m_allItemsSelected = value;
			OnPropertyChanged("AllItemsSelected");
		}

		/// <summary>
		/// Replaces the selection with the members of newSelection that are in m_items. Unknown
		/// items are dropped silently. It raises SelectionChanged only when the contents differ,
		/// then updates AllItemsSelected and the page status. Example: with 3 items and 2 of them
		/// selected, AllItemsSelected is null and the page is Valid.
		/// </summary>
		private void SetSelection(IEnumerable<T> newSelection, int newCount)
		{
			bool isDifferent = false;
			bool? selectAll = null;
			var newPageStatus = PageStatus.Invalid;

			CurrentStatus = PageStatus.Busy;

			lock (m_selectionSyncRoot)
			{
				// A change in count already proves the selection is different. In that case the
				// per-item comparison below is skipped.
				isDifferent = (m_selectedItems.Count != newCount);

				// Both a null sequence and a zero count clear the selection. newCount is trusted
				// and is not checked against the sequence.
				if (newSelection == null || newCount == 0)
				{
					m_selectedItems.Clear();
				}
				else
				{
					HashSet<T> oldSelectedItems = null;

					if (!isDifferent)
					{
						oldSelectedItems = new HashSet<T>(m_selectedItems);
					}

					var selectedItems = new List<T>(newCount);

					foreach (T item in newSelection)
					{
						if (m_items.Contains(item))
						{
							selectedItems.Add(item);

							if (!isDifferent)
							{
								// If the counts are equal, an item missing from the old set, or a
								// repeated one, marks the selection as different. Reordering the
								// same items does not.
								if (!oldSelectedItems.Remove(item))
								{
									isDifferent = true;
								}
							}
						}
					}

					m_selectedItems.Clear();
					m_selectedItems.AddRange(selectedItems);
				}

				if (m_selectedItems.Count == 0)
				{
					selectAll = false;
				}
				else if (m_selectedItems.Count == m_items.Count)
				{
					selectAll = true;
				}

				// A page with nothing selected is Invalid and cannot move on.
				if (m_selectedItems.Count > 0)
				{
					newPageStatus = PageStatus.Valid;
				}
			}

			// The event is raised outside the lock so that handlers can take SyncRoot without
			// risking a deadlock.
			if (isDifferent)
			{
				OnSelectionChanged();
			}

			SetAllItemsSelectedValueAndNotify(selectAll);
			CurrentStatus = newPageStatus;
		}

		/// <summary>
		/// Called when selection is changed.
		/// </summary>
		protected void OnSelectionChanged()
		{
			var handler = SelectionChanged;
			if (handler == null)
			{
				return;
			}

			handler.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Occurs when selection is changed.
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Updates the selected items.
		/// </summary>
		/// <param name="newSelection">The new selected items.</param>
		public void UpdateSelection(IList<T> newSelection)
		{
			SetSelection(newSelection, newSelection == null ? 0 : newSelection.Count);
		}

		/// <summary>
		/// Gets an object that is used to synchronize access to the selection.
		/// </summary>
		public object SyncRoot
		{
			get { return m_selectionSyncRoot; }
		}

		object IMultipleSelectionHandler.Tag { get; set; }

		IEnumerable IMultipleSelectionHandler.SelectedItems
		{
			get { return m_selectedItems; }
		}

		bool IMultipleSelectionHandler.UpdateSelection(IList newSelection)
		{
			SetSelection(newSelection == null ? null : newSelection.Cast<T>(), newSelection == null ? 0 : newSelection.Count);
			// The selection is always applied here. False is returned in every case.
			return false;
		}

		/// <summary>
		/// Processes the selection that was current when the page was deactivated.
		/// </summary>
		/// <param name="selectedItems">The selected items.</param>
		protected abstract void ProcessSelection(T[] selectedItems);
	}
}
