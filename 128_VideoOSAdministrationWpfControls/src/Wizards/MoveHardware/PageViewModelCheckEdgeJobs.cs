/*
 * When navigated to, this wizard page asks the handler whether an edge job is running on each
 * hardware in the shared selection, and lists the hardware that has one. It sets CancelNavigation
 * when the list comes out empty. SOAP and web failures during the check are rethrown as
 * NetworkErrorException with the CannotConnectToRecordingServer code.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Web.Services.Protocols;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    public sealed class PageViewModelCheckEdgeJobs : WizardPageBaseViewModel
    {
        private readonly WizardData m_data;
        private readonly Collection<ObjectDetailsViewModel> m_runningEdgeJobs;

        internal PageViewModelCheckEdgeJobs(WizardData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            m_runningEdgeJobs = new Collection<ObjectDetailsViewModel>();
            m_data = data;
        }

        public Collection<ObjectDetailsViewModel> RunningEdgeJobs
        {
            get { return m_runningEdgeJobs; }
        }

        protected internal override void NavigatingTo(WizardNavigatingArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            base.NavigatingTo(args);

            // The list is rebuilt on every arrival, so it follows the current hardware selection
            // rather than one from an earlier visit.
            SelectHardwaresWithRunningEdgeJobs();

            if (RunningEdgeJobs.Count == 0)
            {
                // No hardware has a running edge job, so there is nothing for this page to report.
                args.CancelNavigation = true;
            }
        }

        private void SelectHardwaresWithRunningEdgeJobs()
        {
            lock (m_data.SynchronizationObject)
            {
                // Cleared and refilled under the shared wizard lock. If a network error is thrown
                // partway through, the list holds only the hardware checked before the failure.
                m_runningEdgeJobs.Clear();

                foreach (ObjectDetails details in m_data.SelectedHardware)
                {
                    try
                    {
                        if (m_data.Handler.CheckForEdgeJobOnHardware(details.Id))
                        {
                            m_runningEdgeJobs.Add(new ObjectDetailsViewModel(details, ObjectDetailsViewModel.ObjectType.Recorder));
                        }
                    }
                    catch (SoapException exception)
                    {
                        // SOAP faults and transport errors both map to the same code. The original
                        // exception is kept as the inner exception.
                        throw new NetworkErrorException(NetworkErrorCode.CannotConnectToRecordingServer, exception.Message, exception);
                    }
                    catch (WebException exception)
                    {
                        throw new NetworkErrorException(NetworkErrorCode.CannotConnectToRecordingServer, exception.Message, exception);
                    }
                }
            }
        }
    }
}
