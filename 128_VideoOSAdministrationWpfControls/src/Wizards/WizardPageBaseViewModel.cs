/*
 * Base for wizard page view models. It holds the page's CurrentStatus and raises a change
 * notification under the PropertyCurrentStatus name. It also exposes empty lifecycle hooks for
 * activation and navigation, plus a Validate that returns true unless overridden.
 */
using VideoOS.Administration.WpfControls.Mvvm;

namespace VideoOS.Administration.WpfControls.Wizards
{
	public abstract class WizardPageBaseViewModel : NotifyPropertyChangedBase
	{
		protected internal const string PropertyCurrentStatus = "CurrentStatus";

		private PageStatus m_currentStatus;

		protected internal PageStatus CurrentStatus
		{
			get
			{
				return m_currentStatus;
			}
			protected set
			{
				// Assigning the same status again raises no notification.
				if (m_currentStatus == value)
				{
					return;
				}

				m_currentStatus = value;
				OnPropertyChanged(PropertyCurrentStatus);
			}
		}

		protected internal virtual void Activated()
		{
		}

		protected internal virtual void Deactivated()
		{
		}

		protected internal virtual void NavigatingTo(WizardNavigatingArgs args)
		{
		}

		protected internal virtual void NavigatedTo(WizardNavigatedArgs args)
		{
		}

		protected internal virtual void NavigatingAway(WizardNavigatingArgs args)
		{
		}

		protected internal virtual void NavigatedAway(WizardNavigatedArgs args)
		{
		}

		protected internal virtual bool Validate()
		{
			return true;
		}

		protected WizardPageBaseViewModel()
		{

		}

		/// <summary>
		/// Valid is the first member and so the default value, which means a new page reports Valid
		/// until a subclass changes it.
		/// </summary>
		public enum PageStatus
		{
			Valid,
			Busy,
			Invalid
		}
	}
}
