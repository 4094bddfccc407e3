/*
 * Gives service classes one wrapper for each call. The caller's token and Windows identity are
 * checked first, then the supplied work runs, and any failure becomes a FaultException built by
 * one of three factories the subclass supplies. Authentication faults pass through unchanged.
 * Database errors become database faults without logging, and all other exceptions are logged with
 * the calling method's name and become a generic server fault.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using VideoOS.Transact.Server.Authentication;
using VideoOS.Transact.Server.Database.Exceptions;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.Service.Statistics;

namespace VideoOS.Transact.Server.Service
{
    internal abstract class TransactServiceBase
    {
        protected readonly TransactEnvironment _transactEnvironment;
        protected readonly ILog _log;

        private readonly IAuthenticator _authenticator;

        /// <summary>
        /// Subclasses build the concrete fault contracts; the base only decides which of the three
        /// applies.
        /// </summary>
        protected abstract FaultException CreateAuthenticationFaultException();
        protected abstract FaultException CreateServerFaultException();
        protected abstract FaultException CreateDatabaseFaultException(DatabaseException databaseException);

        public TransactServiceBase(TransactEnvironment transactEnvironment, IAuthenticator authenticator, ILog log)
        {
            _transactEnvironment = transactEnvironment;
            _authenticator = authenticator;
            _log = log;
        }

        /// <summary>
        /// The compiler fills methodName with the calling service method's name, which is used in
        /// log lines. CheckAuthentication runs inside the try, so its authentication fault lands in
        /// the FaultException branch and is rethrown as is.
        /// </summary>
        protected T CallWithAuthentication<T>(string token, Func<T> func, [CallerMemberName]string methodName = "")
        {
            try
            {
                CheckAuthentication(token, methodName);
                return func();
            }
            catch (FaultException)
            {
                throw; // already logged
            }
            catch (DatabaseException ex)
            {
                throw CreateDatabaseFaultException(ex); // no need to log DatabaseException
            }
            catch (AggregateException aggregateException)
            {
                // Flatten unwraps nested AggregateExceptions and InnerException yields the first
                // inner exception. As a result, a task that failed with a DatabaseException still
                // maps to a database fault rather than a server fault.
                var innerException = aggregateException.Flatten().InnerException;
                if (innerException is DatabaseException databaseException)
                {
                    throw CreateDatabaseFaultException(databaseException); // no need to log DatabaseException
                }
                else
                {
                    LogServerException(innerException, methodName);
                    throw CreateServerFaultException();
                }
            }
            catch (Exception ex)
            {
                LogServerException(ex, methodName);
                throw CreateServerFaultException();
            }
        }

        /// <summary>
        /// Applies the same mapping to asynchronous work. Await rethrows the faulted task's own
        /// exception rather than an AggregateException, so this version has no Flatten branch.
        /// Because the method is async, an authentication failure surfaces through the returned
        /// task.
        /// </summary>
        protected async System.Threading.Tasks.Task<T> CallWithAuthentication<T>(string token, Func<System.Threading.Tasks.Task<T>> func, [CallerMemberName]string methodName = "")
        {
            try
            {
                CheckAuthentication(token, methodName);
                return await func();
            }
            catch (FaultException)
            {
                throw; // already logged
            }
            catch (DatabaseException ex)
            {
                throw CreateDatabaseFaultException(ex); // no need to log DatabaseException
            }
            catch (Exception ex)
            {
                LogServerException(ex, methodName);
                throw CreateServerFaultException();
            }
        }

        private void LogServerException(Exception exception, string methodName)
        {
            _log.Error(this, "Server exception in: " + methodName, exception);
        }

        private void CheckAuthentication(string token, string methodName)
        {
            // ServiceSecurityContext.Current is null when the call carries no security context,
            // and the authenticator then receives a null identity.
            var windowsIdentity = System.ServiceModel.ServiceSecurityContext.Current == null ? null : System.ServiceModel.ServiceSecurityContext.Current.WindowsIdentity;
            var authenticated = _authenticator.Authenticate(token, windowsIdentity);
            if (!authenticated)
            {
                // The token value itself is never written to the log; only "<null>" or "<hidden>"
                // appears.
                _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Authorized call to: {0}. Token = '{1}', Windows Identity = {2}", methodName, token == null ? "<null>" : "<hidden>", windowsIdentity?.Name ?? "<null>"));
                throw CreateAuthenticationFaultException();
            }
        }
    }
}
