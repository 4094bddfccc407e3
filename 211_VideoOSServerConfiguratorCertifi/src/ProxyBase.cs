using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Base class for cleanup callback to </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unwrapper", Justification = "Unwrap is a real word")]
    public abstract class CleanUpUnwrapperBase : MarshalByRefObject, IUnwrap
    {
        /// <summary>
        /// Set by Initialize and reused by CleanUp, so Initialize must be called first for CleanUp
        /// output to be logged to the right logger.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Implementation of <see cref="IServerCleanup.Initialize"/> and <see cref="IClientCleanup.Initialize"/>.
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public Status Initialize(ILogger logger)
        {
            _logger = logger;
            // The inner call returns its status as a string, which UnwrapAndLog turns back into a
            // Status and log entries.
            string statusResult = InnerItem.Initialize(null);
            return UnwrapAndLog(_logger, statusResult);
        }

        /// <summary>
        /// Inner item from other appDomain to call
        /// </summary>
        protected IWrapperCleanup InnerItem { get; set; }

        /// <summary>
        /// Set the inner item (Loeaded inn this appdomain)
        /// </summary>
        /// <param name="innerItem"></param>
        public virtual void SetInnerItem(IWrapperCleanup innerItem)
        {
            InnerItem = innerItem;
            // Tells the wrapper which property name carries the status code when it builds the
            // result string.
            innerItem.StatusCodeName = nameof(Status.StatusCode);
        }

        private static Status UnwrapAndLog(ILogger logger, string statusResult)
        {
            var (result, propertyValuePairs) = CleanUpWrapper.UnwrapResult(statusResult);
            CleanUpWrapper.LogFromBuffer(logger, propertyValuePairs);
            // Buffered log entries are written before the result is checked, so they appear even
            // when the call failed.
            if (!result.IsSuccess())
            {
                return Status.ErrorStatus(result);
            }

            return Status.SuccessStatus();
        }

        /// <summary>
        /// Implementation of <see cref="IServerCleanup.CleanUp"/> and <see cref="IClientCleanup.CleanUp"/>.
        /// </summary>
        /// <returns></returns>
        public Status CleanUp()
        {
            string statusResult = InnerItem.CleanUp();
            return UnwrapAndLog(_logger, statusResult);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class ServerCleanUpUnwrap : CleanUpUnwrapperBase, IServerCleanup
    {
        /// <summary>
        /// Set the inner item (Loeaded inn this appdomain)
        /// </summary>
        /// <param name="innerItem"></param>
        public override void SetInnerItem(IWrapperCleanup innerItem)
        {
            // Base call first so InnerItem and the status code name are set before the interface
            // and method names.
            base.SetInnerItem(innerItem);
            // The names are passed as strings so the wrapper can find the methods on the loaded
            // type by reflection; renaming these interface members changes what the wrapper looks
            // up.
            innerItem.InterfaceName = nameof(IServerCleanup);
            innerItem.InitializeName = nameof(Initialize);
            innerItem.CleanupName = nameof(CleanUp);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class RegisterServiceCleanUpUnwrap : CleanUpUnwrapperBase, IServerCleanup
    {
        /// <summary>
        /// Set the inner item (Loeaded inn this appdomain)
        /// </summary>
        /// <param name="innerItem"></param>
        public override void SetInnerItem(IWrapperCleanup innerItem)
        {
            base.SetInnerItem(innerItem);
            innerItem.InterfaceName = nameof(IServerCleanup);
            innerItem.InitializeName = nameof(Initialize);
            innerItem.CleanupName = nameof(CleanUp);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class ClientCleanUpUnwrap : CleanUpUnwrapperBase, IClientCleanup
    {
        /// <summary>
        /// Set the inner item (Loeaded inn this appdomain)
        /// </summary>
        /// <param name="innerItem"></param>
        public override void SetInnerItem(IWrapperCleanup innerItem)
        {
            base.SetInnerItem(innerItem);
            innerItem.InterfaceName = nameof(IClientCleanup);
            innerItem.InitializeName = nameof(Initialize);
            innerItem.CleanupName = nameof(CleanUp);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class SystemConfigurationCleanUpUnwrap : CleanUpUnwrapperBase, ISystemConfigurationCleanUp
    {
        /// <summary>
        /// Set the inner item (Loeaded inn this appdomain)
        /// </summary>
        /// <param name="innerItem"></param>
        public override void SetInnerItem(IWrapperCleanup innerItem)
        {
            base.SetInnerItem(innerItem);
            innerItem.InterfaceName = nameof(ISystemConfigurationCleanUp);
            innerItem.InitializeName = nameof(Initialize);
            innerItem.CleanupName = nameof(CleanUp);
        }
    }

}
