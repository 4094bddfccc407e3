/*
 * Base view model for a wizard page where one item is chosen from a loaded set. NavigatingTo
 * clears the state and fills it from LoadContents. Activated resets the value to process, and
 * Deactivated captures the current selection. NavigatingAway hands the captured value to
 * ProcessSelection, so if it runs with no Deactivated after the last Activated, the default value
 * is processed.
 */
using System.Collections.Generic;


namespace VideoOS.Administration.WpfControls.Wizards
{
	public abstract class WizardPageBaseSingleSelection<T> : WizardPageBaseViewModel
	{
		private readonly HashSet<T>	m_items = new HashSet<T>();
		private T					m_selectedItem;
		private T					m_selecetedItemToProcess;

		protected WizardPageBaseSingleSelection()
		{
			
		}

		protected internal override void NavigatingTo(WizardNavigatingArgs args)
		{
			base.NavigatingTo(args);

			CurrentStatus = PageStatus.Busy;

			m_items.Clear();
			m_selectedItem	= default(T);

			var loadResult	= LoadContents();

			// When LoadContents supplies no item collection, the method returns early and the page
			// stays Busy.
			if(loadResult.Items == null)
			{
				return;
			}

			foreach (var item in loadResult.Items)
			{
				m_items.Add(item);
			}

			SelectedItem	= loadResult.SelectedItem;
			// A default preselected item leaves the page Invalid.
			CurrentStatus	= object.Equals(loadResult.SelectedItem, default(T)) ? PageStatus.Invalid : PageStatus.Valid;
		}

		protected internal override void NavigatingAway(WizardNavigatingArgs args)
		{
			ProcessSelection(m_selecetedItemToProcess);
			base.NavigatingAway(args);
		}

		protected internal override void Activated()
		{
			base.Activated();
			m_selecetedItemToProcess = default(T);
		}

		protected internal override void Deactivated()
		{
			base.Deactivated();
			m_selecetedItemToProcess = m_selectedItem;
		}

		protected abstract void ProcessSelection(T selectedItem);

		protected abstract LoadResult LoadContents();

		public IEnumerable<T> AvailableItems
		{
			get { return m_items; }
		}

		public T SelectedItem
		{
			get { return m_selectedItem; }
			set
			{
				// Rejects any non-null value that is not in the loaded set, while null is always
				// accepted and makes the page Invalid. Boxed value types are never
				// reference-equal, so for value types this check never short-circuits on an
				// unchanged value.
				if(ReferenceEquals(m_selectedItem, value) || value != null && !m_items.Contains(value))
				{
					return;
				}

				m_selectedItem = value;
				OnPropertyChanged("SelectedItem");
				CurrentStatus = m_selectedItem == null ? PageStatus.Invalid : PageStatus.Valid;
			}
		}


		/// <summary>
		/// Returned by LoadContents: the items to offer and the one to preselect.
		/// </summary>
		protected class LoadResult
		{
			public T SelectedItem
			{
				get;
				set;
			}

			public IEnumerable<T> Items
			{
				get;
				set;
			}
		}
	}
}
