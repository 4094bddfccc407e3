/*
 * Runs Active Directory role synchronization in two ways: on a timer, first after five seconds and
 * then every ten minutes, and on demand for a single Windows group on a long-running task. Each
 * run opens a system request context and lowers the thread priority while it works. When the
 * synchronization reports changes, the run clears the identity memory cache and asks the security
 * manager service to reload all namespaces.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class GeminiIdentityService : PeriodicTimerServiceBase,  IGeminiIdentityService
    {
        protected override TimeSpan InitialTimeInterval
        {
            get { return TimeSpan.FromSeconds(5); }
        }

        protected override TimeSpan PeriodicTimeInterval
        {
            get { return TimeSpan.FromMinutes(10); }
        }

        protected override void OnTimer(object state)
        {
            SynchronizeAllRoles();
        }

        public void SynchronizeWindowsGroup(Identity identity)
        {
            // Null or non-group identities throw before any task starts; the synchronization
            // itself runs asynchronously and the caller gets no result.
            if (identity == null || identity.Type != IdentityType.WindowsGroup)
                throw new ArgumentException("Identity needs to of type windows group");
            System.Threading.Tasks.Task.Factory.StartNew(()=>
             SynchronizeIdentity(identity),
              TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Counts the timer callbacks currently inside SynchronizeAllRoles; only the callback that
        /// raises it from 0 to 1 synchronizes.
        /// </summary>
        private int _counter;
       

        private void SynchronizeAllRoles()
        {
            var localCounter = Interlocked.Increment(ref _counter);

            try
            {
                GeminiTrace.Info(TraceType.Security, "Triggering scheduled Active Directory synchronization for all roles (count {0})", localCounter);
                // If a previous run is still in progress when the timer fires again, the counter
                // reaches 2 and that callback only logs, then decrements.
                if (localCounter == 1)
                    SynchronizeIdentity(null);
                GeminiTrace.Info(TraceType.Security, "Finished scheduled Active Directory synchronization for all roles (count {0})", localCounter);
            }
            finally
            {
                Interlocked.Decrement(ref _counter);
            }
        }

        private static void SynchronizeIdentity(object identity)
        {
            using (var context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {

                SynchronizeIdentityWorker(identity, context);
            }
        }

        private static void SynchronizeIdentityWorker(object identity, IGeminiRequestContext requestContext)
        {
            var currentThread = Thread.CurrentThread;
            var initialPriority = currentThread.Priority;
            // Restored in the finally block, so the thread leaves at its original priority even
            // when synchronization throws.
            currentThread.Priority = ThreadPriority.BelowNormal;
            bool hasChanges = false;
            try
            {
                var syncIdentity = identity as Identity;
                if (syncIdentity == null)
                {
                    // Both checks always run because |= does not short-circuit, and the flag is
                    // true if either one reports a change.
                    hasChanges |= ClaimToRoleMapper.PeriodicCheckForChanges(requestContext, false);
                    hasChanges |= SynchronizationManager.FullSynchronizaionWithIdentityStore(requestContext);
                }
                else
                    hasChanges = SynchronizationManager.SynchronizeWindowsGroupWithIdentityStore(requestContext, syncIdentity);
             
            }
            catch (DatabaseException ex)
            {
                GeminiTrace.TraceException(ex);
            }
            catch(GenericIdpException ex)
            {
                GeminiTrace.TraceException(ex);
            }
            catch (ThreadAbortException)
            {
                // The runtime rethrows ThreadAbortException at the end of this catch, so the cache
                // clearing below does not run.
                GeminiTrace.Info(TraceType.Security, "SynchronizeIdentityWorker: Thread is aborted");
            }
            catch (Exception ex)
            {
                GeminiTrace.TraceException(ex);
                throw;
            }
            finally
            {
                currentThread.Priority = initialPriority;
            }

            // Database and identity-provider errors are swallowed, so changes found before such an
            // error still trigger the reload: if the role check returns true and full
            // synchronization then throws a DatabaseException, hasChanges stays true.
            if (hasChanges)
            {
                IdentityCache.ClearMemoryCache();
                requestContext.GetSecurityManagerService().ForceReloadOfAllNamespaces(requestContext);
            }
        }
    }
}
