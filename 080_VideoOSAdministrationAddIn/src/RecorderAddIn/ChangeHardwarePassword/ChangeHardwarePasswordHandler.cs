/*
 * Backs the change-hardware-password wizard with hardware lookups and a polling loop that runs
 * password changes on the server. At construction it gathers the hardware of every recorder in the
 * configuration manager into a dictionary keyed by ID, and GetIPHardwareById and the
 * physical-identifier search read that snapshot. The recorder checks, FindHardware and
 * FindRecorders instead query the configuration manager each time they run, and they rethrow
 * VmoException as ChangeHardwarePasswordException. RunWizard passes this object to the helper as
 * the wizard's handler. ChangeHardwarePasswords starts one server task per non-virtual operation,
 * then polls all pending jobs every 250 ms, reporting progress and results until its queue is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;
using IPHardware = VideoOS.Common.Integration.Configuration.IPHardware;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword
{
    /// <summary>
    /// Represents the Change HW Password functionality as defined by the wrapper interface.
    /// </summary>
    public class ChangeHardwarePasswordHandler : IChangeHardwarePasswordHandler
    {
        /// <summary>
        /// Used only by ChangeHardwarePasswords, which fetches a fresh Hardware object on every
        /// polling pass.
        /// </summary>
        VmoClient _vmoClient;
        /// <summary>
        /// Returned as is by PreselectedRecorder and used as the key in the three CheckPreselected
        /// methods.
        /// </summary>
        Guid _selectedRecorderId;
        /// <summary>
        /// Guid.Empty here means no hardware is preselected, which is how PreselectedHardware reads
        /// it.
        /// </summary>
        Guid _selectedHardwareId;
        /// <summary>
        /// Filled once in the constructor, so hardware added to the configuration afterwards is not
        /// found by GetIPHardwareById or FindHardwareByPhysicalCredentialIdentifier.
        /// </summary>
        Dictionary<Guid, IPHardware> _hardwareInfos;
        ConfigurationManager _configManager;
        LiveStream _liveStream;

        /// <summary>
        /// Constructor for the handler.
        /// </summary>
        public ChangeHardwarePasswordHandler(
            VmoClient vmoClient,
            ConfigurationManager configManager,
            Guid selectedHardwareId,
            Guid selectedRecorderId,
            LiveStream liveStream)
        {
            _vmoClient = vmoClient;
            _selectedRecorderId = selectedRecorderId;
            _selectedHardwareId = selectedHardwareId;
            // ToDictionary throws ArgumentException if two hardware items share an ID, and
            // construction then fails.
            _hardwareInfos = InitializeHardwareCollectionFromConfigurationManager(configManager).
                ToDictionary(iphw => iphw.ID);
            _configManager = configManager;
            _liveStream = liveStream;
        }

        /// <summary>
        /// Run Wizard method
        /// </summary>
        public bool RunWizard(IWin32Window owner, IPasswordGenerator generator,
            IEnumerable<IPHardware> fixedSelection)
        {
            // Passes this handler to the helper so the wizard can call back into the lookup and
            // change methods of this class.
            return ChangeHardwarePasswordHelper.RunWizard(owner, this, generator, fixedSelection);
        }

        /// <summary>
        /// Helper method to convert the information from ConfigurationManager into a collection.
        /// </summary>
        private static List<IPHardware> InitializeHardwareCollectionFromConfigurationManager(ConfigurationManager configManager)
        {
            List<IPHardware> listOfCollections = new List<IPHardware>();
            // OfType skips null entries and entries that are not Recorder, so they add no
            // hardware.
            foreach (Recorder recorder in configManager.Recorders.Values.OfType<Recorder>())
            {
                listOfCollections.AddRange(recorder.Hardware);
            }

            return listOfCollections;
        }

        /// <summary>
        /// Gets an IPHardware by ID.
        /// </summary>
        /// <param name="id">The Guid to search for.</param>
        /// <exception cref="PreValidationException">The item can't be found.</exception>
        /// <returns>The IP hardware object.</returns>
        public IPHardware GetIPHardwareById(Guid id)
        {
            // TryGetValue avoids a KeyNotFoundException. An unknown ID is logged and then turned
            // into a PreValidationException with CouldNotResolveHardware.
            if (!_hardwareInfos.TryGetValue(id, out IPHardware hw))
            {
                App.Logger.LogError("Cannot get the hardware object from the dictionary.");
                throw new PreValidationException(PreValidationErrorCode.CouldNotResolveHardware);
            }

            return hw;
        }

        /// <summary>
        /// Converts a IP Hardware object to a HardwareObjectDetails object.
        /// </summary>
        /// <param name="hardware">The hardware to convert.</param>
        /// <returns>A HardwareObjectDetails object.</returns>
        public HardwareObjectDetails HardwareToHardwareDetails(IPHardware hardware)
        {
            // A null item gives null details instead of failing inside GetDetails, which
            // dereferences the hardware without checking.
            if (hardware != null)
                return GetDetails(hardware);
            return null;
        }

        private HardwareObjectDetails GetDetails(IPHardware hardware)
        {
            // These null initial values are always overwritten by the out parameters of
            // GetMinMaxPasswordLength.
            int? minLen = null;
            int? maxLen = null;
            string model = GetModel(hardware);
            DateTime? lastChange = hardware.CredentialsLastModified;
            PasswordChangeUnsupportedReason? unsupportedReason = DeterminePasswordChangeSupport(hardware);
            ChangeHardwarePasswordHelper.GetMinMaxPasswordLength(hardware,
                out minLen, out maxLen);
            var pwdRequirements = ChangeHardwarePasswordHelper.GetPasswordRequirements(hardware);
            
            // hardware.Recorder and hardware.Uri are dereferenced directly, so if either is null a
            // NullReferenceException is thrown here.
            return new HardwareObjectDetails(hardware.ID, hardware.IDRecorder, hardware.Name,
                minLen,
                maxLen,
                hardware.Recorder.Name,
                hardware.Uri.ToString(),
                model,
                lastChange,
                unsupportedReason,
                ChangeHardwarePasswordHelper.GetMacAddress(hardware),
                hardware.LoginID,
                pwdRequirements);
        }

        /// <summary>
        /// Answers from the live stream's connection state rather than from the configuration
        /// snapshot.
        /// </summary>
        public bool RecorderIsOnline(Guid id)
        {
            return (_liveStream.RecorderIsAttachedAndConnected(id));
        }


        /// <summary>
        /// Turns both a null hardware item and a missing model into an empty string, so the details
        /// never carry a null model.
        /// </summary>
        private static string GetModel(IPHardware hardware)
        {
            if (hardware == null)
                return string.Empty;
            var model = ChangeHardwarePasswordHelper.GetModel(hardware);
            if (model == null)
                model = string.Empty;
            return model;
        }

        private static PasswordChangeUnsupportedReason? DeterminePasswordChangeSupport(IPHardware hardware)
        {
            return ChangeHardwarePasswordHelper.DeterminePasswordChangeSupport(hardware);
        }

        private static RecorderObjectDetails GetRecorderDetails(Recorder recorder)
        {
            return new RecorderObjectDetails(recorder.ID, recorder.Name);
        }

        /// <summary>
        /// True when indexing Recorders by the preselected ID returns a recorder. A VmoException is
        /// rethrown as ChangeHardwarePasswordException, with the original kept as the inner
        /// exception.
        /// </summary>
        public bool CheckPreselectedRecorderAvailable()
        {
            try
            {
                var recorder = _configManager
                    .Recorders[_selectedRecorderId];
                return (recorder != null);
            }
            catch (VmoException ex)
            {
                // probably something wrong with REST connection.
                throw new ChangeHardwarePasswordException(ex.Message, ex);
            }
        }

        public bool CheckPreselectedHardwareAvailable()
        {
            try
            {
                var recorder =
                    _configManager.Recorders[
                        _selectedRecorderId];
                // Example: if the recorder exists but none of its hardware has the preselected ID,
                // which includes an empty Guid, the result is false.
                return (recorder != null && recorder.Hardware.Any(hw => hw.ID == _selectedHardwareId));
            }
            catch (VmoException ex)
            {
                // probably something wrong with REST connection.
                throw new ChangeHardwarePasswordException(ex.Message, ex);
            }
        }

        public bool CheckPreselectedRecorderHasHardware()
        {
            try
            {
                var recorder =
                    _configManager.Recorders[
                        _selectedRecorderId];
                // True only when the recorder exists and has at least one hardware item.
                return (recorder != null && recorder.Hardware.Any());
            }
            catch (VmoException ex)
            {
                // probably something wrong with REST connection.
                throw new ChangeHardwarePasswordException(ex.Message, ex);
            }
        }

        /// <summary>
        /// A real ID yields a one-element sequence, and Guid.Empty yields an empty one.
        /// </summary>
        public IEnumerable<Guid> PreselectedHardware
        {
            get
            {
                // Return an empty collection if we have no hardware preselected.
                if (_selectedHardwareId != Guid.Empty)
                {
                    return new[] { _selectedHardwareId };
                }
                else
                {
                    return new Guid[0];
                }
            }
        }

        public Guid PreselectedRecorder
        {
            get { return _selectedRecorderId; }
        }

        public IEnumerable<HardwareObjectDetails> FindHardwareByPhysicalCredentialIdentifier(
            PhysicalDeviceCredentialIdentifier physicalId)
        {
            // Compares with the identifier's == operator. The same MAC address and login ID
            // registered under several recorders gives several matches. The query is lazy, so
            // GetDetails runs again each time the result is enumerated.
            return _hardwareInfos.Values.Where(iphw => CreateCredentialIdentifier(iphw) == physicalId).
                Select(GetDetails);
        }

        static PhysicalDeviceCredentialIdentifier CreateCredentialIdentifier(IPHardware ipHardware)
        {
            return new PhysicalDeviceCredentialIdentifier(ChangeHardwarePasswordHelper.GetMacAddress(ipHardware), ipHardware
                .LoginID);
        }

        public IEnumerable<HardwareObjectDetails> FindHardware(Guid recorderId)
        {
            try
            {
                Recorder recorder =
                _configManager.Recorders[recorderId];
                if (recorder != null)
                {
                    // Select is lazy, so GetDetails runs when the caller enumerates the result.
                    // That happens outside this try block, and exceptions raised then are not
                    // wrapped.
                    var hardwareDetailsList = recorder.Hardware.Select(GetDetails);
                    return hardwareDetailsList;
                }
                else
                {
                    return new HardwareObjectDetails[0];
                }
            }
            catch (VmoException ex)
            {
                // probably something wrong with REST connection.
                throw new ChangeHardwarePasswordException(ex.Message, ex);
            }
        }
        
        /// <summary>
        /// Finds all the recorders in the system.
        /// </summary>
        /// <returns>All recorders connected with the management server.</returns>
        /// <exception cref="ChangeHardwarePasswordException">When things go wrong.</exception>
        public IEnumerable<RecorderObjectDetails> FindRecorders()
        {
            try
            {
                // Only the access to Recorders.Values happens inside the try block. The OfType
                // filter and the projection run later, when the caller enumerates the result.
                return _configManager.Recorders.Values.OfType<Recorder>().Select(GetRecorderDetails);
            }
            catch (VmoException e)
            {
                // probably something wrong with REST connection.
                throw new ChangeHardwarePasswordException(e.Message, e);
            }
        }

        /// <summary>
        /// Blocks the calling thread until every operation has finished, reporting through the two
        /// handlers as it goes.
        /// </summary>
        public void ChangeHardwarePasswords(
            IEnumerable<ChangeHardwarePasswordOperation> operations,
            IProgress<ChangeHardwarePasswordOperationProgressInfo> progressHandler,
            IResult<ChangeHardwarePasswordOperationResult> resultHandler)
        {
            // All three arguments are checked before any work starts, so no task is created if one
            // of them is null.
            if (operations == null)
            {
                throw new ArgumentNullException("operations");
            }
            if (progressHandler == null)
            {
                throw new ArgumentNullException("progressHandler");
            }
            if (resultHandler == null)
            {
                throw new ArgumentNullException("resultHandler");
            }

            var queue = new Dictionary<Guid, WorkItem>();
            foreach (var op in operations)
            {
                // Keyed by hardware ID: Add throws ArgumentException for a duplicate hardware ID.
                // That happens before any task starts, and the exception escapes the method.
                queue.Add(op.HardwareId, new WorkItem(op));
            }
            while (queue.Count > 0)
            {
                // Iterates over a copy because finished jobs are removed from the queue inside
                // this loop, and changing the dictionary while enumerating its Values would throw.
                foreach (var job in new List<WorkItem>(queue.Values))
                {
                    try
                    {
                        // The hardware is fetched again on every pass. A null result becomes an
                        // InvalidOperationException, which the catch below reports as that job's
                        // error.
                        var hw = _vmoClient.Repositories.GetObjectById<Hardware>(job.HardwareId, false);
                        if (hw == null)
                        {
                            throw new InvalidOperationException(Resources.HardwareNotFoundError);
                        }

                        // On its first pass a real operation only starts the server task. Its
                        // status is first read on the next pass, about 250 ms later.
                        if (job.ChangeHardwarePasswordTask == null && job.Operation.IsVirtual == false)
                        {
                            job.ChangeHardwarePasswordTask = hw.HardwarePasswordChange(job.Password);
                        }
                        else if (job.ChangeHardwarePasswordTask != null)
                        {
                            ChangeHardwarePasswordTask task = job.ChangeHardwarePasswordTask;
                            // Refresh updates the task's status before it is checked. Without it
                            // the switch would see stale values.
                            task.Refresh();

                            switch (task.Status)
                            {
                                // An inactive task is neither reported nor finished, so it stays
                                // queued and is polled again on the next pass.
                                case AsyncTaskStatus.Inactive:
                                    break;
                                case AsyncTaskStatus.InProgress:
                                    // The progress report says no step is complete yet, names the
                                    // password change as the current step, and carries the task's
                                    // percentage.
                                    var progressInfo = new ChangeHardwarePasswordOperationProgressInfo(
                                        job.Operation,
                                        ChangeHardwarePasswordOperations.None,
                                        ChangeHardwarePasswordOperations.ChangeHardwarePassword,
                                        task.PercentCompleted);
                                    progressHandler.Report(progressInfo);
                                    break;
                                case AsyncTaskStatus.Succeeded:
                                    var successInfo =
                                        ChangeHardwarePasswordOperationResult.SuccessResult(job.Operation);
                                    resultHandler.Report(successInfo);
                                    // Only this path marks the operation itself as succeeded.
                                    // Failure paths leave the flag untouched.
                                    job.Operation.OperationSucceeded = true;
                                    job.Finish = true;
                                    break;
                                case AsyncTaskStatus.Failed:
                                    resultHandler.Report(
                                        ChangeHardwarePasswordOperationResult.ErrorResult(job.Operation,
                                                                                          task.ErrorResult.ErrorText));
                                    job.Finish = true;
                                    break;
                                // Any other status ends the job with a generic error message.
                                default:
                                    resultHandler.Report(
                                        ChangeHardwarePasswordOperationResult.ErrorResult(job.Operation,
                                                                                          Resources.UnexpectedTaskError));
                                    job.Finish = true;
                                    break;
                            }
                        }
                        else if (job.Operation.IsVirtual)
                        {
                            // A virtual operation never starts a server task and finishes on its
                            // first pass without any result being reported.
                            job.Finish = true;
                        }
                    }
                    catch (VmoException ex)
                    {
                        // Each catch reports that job's error with the exception's message and
                        // finishes only that job, so the other jobs keep polling.
                        resultHandler.Report(
                            ChangeHardwarePasswordOperationResult.ErrorResult(job.Operation, ex.Message));
                        job.Finish = true;
                    }
                    catch (NotSupportedException ex)
                    {
                        resultHandler.Report(
                            ChangeHardwarePasswordOperationResult.ErrorResult(job.Operation, ex.Message));
                        job.Finish = true;
                    }
                    catch (InvalidOperationException e)
                    {
                        resultHandler.Report(
                            ChangeHardwarePasswordOperationResult.ErrorResult(job.Operation, e.Message));
                        job.Finish = true;
                    }

                    if (job.Finish)
                    {
                        // Removing the job here is what eventually empties the queue and ends the
                        // outer while loop.
                        queue.Remove(job.HardwareId);
                        // A job that failed before its task was created has nothing on the server
                        // to clean up.
                        if (job.ChangeHardwarePasswordTask != null)
                        {
                            try
                            {
                                // Cleaning up the task on the server.
                                job.ChangeHardwarePasswordTask.Cleanup();
                            }
                            catch (VmoException)
                            {
                                // Just ignore errors in this clean up step. Not really that big a problem.
                            }
                        }
                    }
                }
                if (queue.Count > 0)
                {
                    // Sleeps only while work remains, so the method returns right after the last
                    // job finishes. Example: a task that takes one second is polled about four
                    // times.
                    Thread.Sleep(250);
                }
            }
        }


        /// <summary>
        /// Pairs one operation with its server task and a finish flag, and keeps the new password
        /// taken from the operation.
        /// </summary>
        private class WorkItem
        {
            private string m_password;

            /// <summary>
            /// The GUID for the hardware service we want to change password on.
            /// </summary>
            public Guid HardwareId => Operation.HardwareId;
            
            /// <summary>
            /// The operation in full.
            /// </summary>
            public ChangeHardwarePasswordOperation Operation { get; private set; }

            /// <summary>
            /// The task for the job itself.
            /// </summary>
            public ChangeHardwarePasswordTask ChangeHardwarePasswordTask { get; set; }
            
            /// <summary>
            /// The new password.
            /// </summary>
            public string Password => m_password;

            /// <summary>
            /// True when the task should be cleaned up etc.
            /// </summary>
            public bool Finish { get; set; }


            /// <summary>
            /// Prepare a job.
            /// </summary>
            /// <param name="setHardwarePasswordOperation">The operation.</param>
            public WorkItem(ChangeHardwarePasswordOperation setHardwarePasswordOperation)
            {
                Operation = setHardwarePasswordOperation;
                // The password is read once, when the work item is created. A later change to the
                // operation's NewPassword does not reach the task.
                m_password = setHardwarePasswordOperation.NewPassword;
                Finish = false;
            }
        }
    }
}
