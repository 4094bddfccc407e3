/*
 * Drives the change-hardware-password wizard. It builds the shared WizardData from the handler and
 * any preselected hardware, creates one view model per page, and tells the base wizard which pages
 * to show and which view model serves each. Without preselected hardware, a selection page comes
 * first and the password page is skipped when going back. With preselected hardware, the password
 * page is a point of no return. It also lets the user go back from the progress page unless the
 * run ended Ok, and turns the run's outcome into the dialog result.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Threading;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    internal sealed class WizardViewModel : WizardBaseViewModel
    {
        /// <summary>
        /// Page descriptors are static and matched by reference in FindPageViewModel, so
        /// InitializePages must yield these same instances.
        /// </summary>
        private static readonly WizardPageMetadata PagePreValidation = new WizardPageMetadata((int)ChangeHardwarePasswordWizardPage.PreValidate);
        private static readonly WizardPageMetadata PageSelectHardware = new WizardPageMetadata
        (
            (int)ChangeHardwarePasswordWizardPage.SelectHardware,
            PageSpecialFunctions.NoReturnPoint
        );
        private static readonly WizardPageMetadata PageEnterPasswordSkipInBackNavigation = new WizardPageMetadata
        (
            (int)ChangeHardwarePasswordWizardPage.EnterPassword,
            PageSpecialFunctions.SkipInBackNavigation,
            PageSpecialAction.Retry
        );
        private static readonly WizardPageMetadata PageEnterPasswordNoReturn = new WizardPageMetadata
        (
            (int)ChangeHardwarePasswordWizardPage.EnterPassword,
            PageSpecialFunctions.NoReturnPoint,
            PageSpecialAction.Retry
        );
        private static readonly WizardPageMetadata PageChangeHardwarePasswordExecute =
            new WizardPageMetadata((int)ChangeHardwarePasswordWizardPage.ChangeHardwarePasswordExecute, PageSpecialFunctions.NoCloseWhenBusy);


        private readonly WizardData m_data;

        private readonly PageViewModelPreValidation m_viewModelPreValidation;
        private readonly PageViewModelChangeHardwarePassword m_viewModelChangeHardwarePassword;
        private readonly PageViewModelHardwareSelection m_viewModelHardwareSelection;
        private readonly PageViewModelChangeHardwarePasswordProgress m_viewModelChangeHardwarePasswordProgress;

        private readonly ICorporateHelp m_helpProvider;

        public WizardViewModel(IChangeHardwarePasswordHandler handler, VideoOS.Common.Integration.IPasswordGenerator generator, IEnumerable<IPHardware> hardwareSelection, ICorporateHelp helpProvider, Dispatcher dispatcher)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            m_data = new WizardData(handler, generator, dispatcher)
            {
                RequestedOperations = ChangeHardwarePasswordOperations.ChangeHardwarePassword
            };

            // Each given item is expanded to every hardware item that shares its physical
            // credential and supports password changes. For example, picking one camera on a
            // credential shared by three supported devices selects all three.
            var selection = new HashSet<HardwareObjectDetails>();
            if (hardwareSelection != null)
            {
                foreach (var hardware in hardwareSelection)
                {
                    HardwareObjectDetails srcHw = handler.HardwareToHardwareDetails(hardware);
                    selection.UnionWith(handler.FindHardwareByPhysicalCredentialIdentifier(srcHw.PhysicalDeviceCredentialId)
                        .Where(a => a.PasswordChangeSupported));
                }
            }
            m_data.SelectedHardware.UnionWith(selection);

            var confirmationHandler = new ChangeHardwarePasswordMessageBoxConfirmationHandler();

            // With nothing selected, a hardware selection view model is created and the password
            // page gets true. Otherwise that view model stays null, which is what InitializePages
            // checks.
            if (m_data.SelectedHardware.Count == 0)
            {
                m_viewModelHardwareSelection = new PageViewModelHardwareSelection(m_data);
                m_viewModelChangeHardwarePassword = new PageViewModelChangeHardwarePassword(m_data, confirmationHandler, true);
            }
            else
            {
                m_viewModelChangeHardwarePassword = new PageViewModelChangeHardwarePassword(m_data, confirmationHandler, false);
            }
            m_viewModelPreValidation = new PageViewModelPreValidation(m_data);
            m_viewModelChangeHardwarePasswordProgress = new PageViewModelChangeHardwarePasswordProgress(m_data);

            m_helpProvider = helpProvider;

            // This handler runs on every property change of the progress page, not only on
            // OperationsStatus.
            m_viewModelChangeHardwarePasswordProgress.PropertyChanged += ViewModelChangeHardwarePasswordProgress_PropertyChanged;
        }


        /// <summary>
        /// Going back is blocked only when the overall status is Ok. Running, OkWithWarnings, Mixed
        /// and Error all leave Previous available.
        /// </summary>
        private void ViewModelChangeHardwarePasswordProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_viewModelChangeHardwarePasswordProgress.OperationsStatus ==
                    PageViewModelChangeHardwarePasswordProgress.ChangeHardwarePasswordStatus.Ok)
            {
                PreviousCommand.IsAvailable = false;
            }
            else
            {
                PreviousCommand.IsAvailable = true;
            }

        }


        /// <summary>
        /// Yields pre-validation first. Next comes either hardware selection plus the password page
        /// that is skipped when going back, or the password page as a point of no return. The
        /// execution page comes last.
        /// </summary>
        protected override IEnumerable<WizardPageMetadata> InitializePages()
        {
            yield return PagePreValidation;
            if (m_viewModelHardwareSelection != null)
            {
                yield return PageSelectHardware;
                yield return PageEnterPasswordSkipInBackNavigation;
            }
            else
            {
                yield return PageEnterPasswordNoReturn;
            }
            yield return PageChangeHardwarePasswordExecute;
        }

        /// <summary>
        /// Both password page descriptors map to the same view model. An unknown descriptor throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected override WizardPageBaseViewModel FindPageViewModel([NotNull] WizardPageMetadata metadata)
        {
            if (ReferenceEquals(metadata, PagePreValidation))
            {
                return m_viewModelPreValidation;
            }
            if (ReferenceEquals(metadata, PageSelectHardware))
            {
                return m_viewModelHardwareSelection;
            }
            if (ReferenceEquals(metadata, PageEnterPasswordSkipInBackNavigation) || ReferenceEquals(metadata, PageEnterPasswordNoReturn))
            {
                return m_viewModelChangeHardwarePassword;
            }
            if (ReferenceEquals(metadata, PageChangeHardwarePasswordExecute))
            {
                return m_viewModelChangeHardwarePasswordProgress;
            }
            throw new ArgumentOutOfRangeException("metadata");
        }

        /// <summary>
        /// True only on the progress page after a run set HasAnyPasswordBeenChanged to true. A null
        /// or false flag, or any other page, gives false.
        /// </summary>
        public override bool? ComputeDialogResult()
        {
            if (ReferenceEquals(CurrentPage, m_viewModelChangeHardwarePasswordProgress))
            {
                lock (m_data.SynchronizationObject)
                {
                    return (m_data.HasAnyPasswordBeenChanged == true);
                }
            }
            return false;
        }

        protected override bool CanHelpExecute(WizardPageMetadata pageMetadata, string topicId)
        {
            return (m_helpProvider != null);
        }

        /// <summary>
        /// A null or empty topic id falls back to the wizard's general topic. This method uses
        /// m_helpProvider without a null check, and CanHelpExecute returns false when no provider
        /// was given.
        /// </summary>
        protected override void ExecuteHelp(WizardPageMetadata pageMetadata, string topicId)
        {
            if (!string.IsNullOrEmpty(topicId))
            {
                m_helpProvider.ShowHelpTopic(topicId);
                return;
            }

            m_helpProvider.ShowHelpTopic("ChangeHardwarePasswordWizard_Link_General_Change_Password");
        }
    }
}
