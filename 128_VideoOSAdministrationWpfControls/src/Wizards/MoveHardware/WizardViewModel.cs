/*
 * Defines the move-hardware wizard: the page sequence, which view model serves each page, the
 * dialog result and help. Every page view model shares one WizardData, created in the constructor
 * with MoveHardware requested. When the caller supplies hardware, the selection page is left out,
 * and the edge-jobs and recorder pages become no-return points. The dialog result is true only
 * when the wizard ends on the progress page after some hardware moved.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware {
	internal sealed class WizardViewModel : WizardBaseViewModel {
		/// <summary>
		/// FindPageViewModel compares metadata by reference, so each page variant is its own static
		/// instance. The edge-jobs and recorder pages each have two variants that differ only in
		/// flags.
		/// </summary>
		private static readonly WizardPageMetadata PagePreValidation              = new WizardPageMetadata((int)MoveHardwareWizardPage.PreValidation);
		private static readonly WizardPageMetadata PageSelectHardware             = new WizardPageMetadata((int)MoveHardwareWizardPage.SelectHardware,             PageSpecialFunctions.NoReturnPoint);
		private static readonly WizardPageMetadata PageCheckEdgeJobs              = new WizardPageMetadata((int)MoveHardwareWizardPage.CheckEdgeJobs,              PageSpecialFunctions.SkipInBackNavigation);
		private static readonly WizardPageMetadata PageCheckEdgeJobsNoReturn      = new WizardPageMetadata((int)MoveHardwareWizardPage.CheckEdgeJobs,              PageSpecialFunctions.NoReturnPoint);
		private static readonly WizardPageMetadata PageSelectDestinationRecorderNoReturn = new WizardPageMetadata((int)MoveHardwareWizardPage.SelectDestinationRecorder, PageSpecialFunctions.NoReturnPoint);
		private static readonly WizardPageMetadata PageSelectDestinationRecorder  = new WizardPageMetadata((int)MoveHardwareWizardPage.SelectDestinationRecorder);
		private static readonly WizardPageMetadata PageSelectDestinationStorage   = new WizardPageMetadata((int)MoveHardwareWizardPage.SelectDestinationStorage);
		/// <summary>
		/// The execute page allows no going back and cannot be closed while busy.
		/// </summary>
		private static readonly WizardPageMetadata PageMoveHardwareExecute        = new WizardPageMetadata((int)MoveHardwareWizardPage.MoveHardwareExecute, PageSpecialFunctions.NoReturnPoint | PageSpecialFunctions.NoCloseWhenBusy, PageSpecialAction.Move);

		private readonly WizardData m_data;
		private readonly PageViewModelPreValidation m_viewModelPreValidation;
		private readonly PageViewModelDestinationStorageSelection m_viewModelDestianiotStorageSelection;
		private readonly PageViewModelDestinationRecorderSelection m_viewModelDestinationRecorderSelection;
		private readonly PageViewModelHardwareSelection m_viewModelHardwareSelection;
		private readonly PageViewModelMoveProgress m_viewModelMoveProgress;
		private readonly PageViewModelCheckEdgeJobs m_viewModelCheckEdgeJobs;
		private readonly ICorporateHelp m_helpProvider;

		public WizardViewModel(IMoveHandler handler, IEnumerable<ObjectDetails> hardwareSelection, ICorporateHelp helpProvider) {
			if(handler == null) {
				throw new ArgumentNullException("handler");
			}
			m_data = new WizardData(handler) {
				RequestedOperations = MoveOperations.MoveHardware
			};
			if(hardwareSelection != null)
			{
				foreach(var item in hardwareSelection) {
					m_data.SelectedHardware.Add(item);
				}
			}
			// The selection page view model exists only when the caller passed null or no items.
			// InitializePages chooses the page sequence from whether it is null.
			if(m_data.SelectedHardware.Count == 0)
			{
				m_viewModelHardwareSelection = new PageViewModelHardwareSelection(m_data);
			}
			m_viewModelPreValidation = new PageViewModelPreValidation(m_data);
			m_viewModelDestinationRecorderSelection = new PageViewModelDestinationRecorderSelection(m_data);
			m_viewModelDestianiotStorageSelection = new PageViewModelDestinationStorageSelection(m_data);
			m_viewModelMoveProgress = new PageViewModelMoveProgress(m_data);
			m_viewModelCheckEdgeJobs = new PageViewModelCheckEdgeJobs(m_data);
			m_helpProvider = helpProvider;
		}

		/// <summary>
		/// Example: with two items passed in, the pages are PreValidation, CheckEdgeJobs and
		/// SelectDestinationRecorder (both no-return), SelectDestinationStorage and
		/// MoveHardwareExecute, five in all. With none passed in there are six pages, with
		/// SelectHardware after PreValidation.
		/// </summary>
		protected override IEnumerable<WizardPageMetadata> InitializePages() {
			yield return PagePreValidation;
			if (m_viewModelHardwareSelection != null) {
				yield return PageSelectHardware;
				yield return PageCheckEdgeJobs;
				yield return PageSelectDestinationRecorder;
			} else {
				yield return PageCheckEdgeJobsNoReturn;
				yield return PageSelectDestinationRecorderNoReturn;
			}
			yield return PageSelectDestinationStorage;
			yield return PageMoveHardwareExecute;
		}

		/// <summary>
		/// Both variants of the edge-jobs and recorder pages map to one shared view model; unknown
		/// metadata throws.
		/// </summary>
		protected override WizardPageBaseViewModel FindPageViewModel(WizardPageMetadata metadata) {
			if (metadata == PagePreValidation) return m_viewModelPreValidation;
			if (metadata == PageSelectHardware) return m_viewModelHardwareSelection;
			if (metadata == PageSelectDestinationRecorder || metadata == PageSelectDestinationRecorderNoReturn) return m_viewModelDestinationRecorderSelection;
			if (metadata == PageCheckEdgeJobs || metadata == PageCheckEdgeJobsNoReturn) return m_viewModelCheckEdgeJobs;
			if (metadata == PageSelectDestinationStorage) return m_viewModelDestianiotStorageSelection;
			if (metadata == PageMoveHardwareExecute) return m_viewModelMoveProgress;
			throw new ArgumentOutOfRangeException("metadata");
		}

		/// <summary>
		/// Closing on any other page gives false. On the progress page, a null flag (move not
		/// finished) and false both give false.
		/// </summary>
		public override bool? ComputeDialogResult() {
			if (CurrentPage != m_viewModelMoveProgress) {
				return false;
			}
			lock(m_data.SynchronizationObject) {
				return m_data.HasMovedAnyHardware == true;
			}
		}

		/// <summary>
		/// Help is offered only when a provider was given; ExecuteHelp relies on this check before
		/// it uses the provider.
		/// </summary>
		protected override bool CanHelpExecute(WizardPageMetadata pageMetadata, string topicId) {
			return m_helpProvider != null;
		}

		protected override void ExecuteHelp(WizardPageMetadata pageMetadata, string topicId) {
			// A null or empty topic falls back to a general wizard topic.
			if (string.IsNullOrEmpty(topicId) == false) {
				m_helpProvider.ShowHelpTopic(topicId);
			} else {
				m_helpProvider.ShowHelpTopic("MoveHardwareWizard");
			}
		}
	}
}
