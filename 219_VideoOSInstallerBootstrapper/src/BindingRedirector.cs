/*
 * Resolves assemblies the runtime cannot bind by loading a same-named DLL from the application
 * base directory, but only after AssemblyAuthenticator accepts it. Constructing an instance hooks
 * it into the current AppDomain's AssemblyResolve event, and SetLogger can later attach an
 * optional logger for redirect messages. Deriving from MarshalByRefObject lets another AppDomain
 * call an instance by reference.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
 
namespace VideoOS.Installer.Bootstrapper
{
    public class BindingRedirector : MarshalByRefObject
    {
        #region Fields
 
        private string _baseDirectory;
        private ILogger _logger;
 
        #endregion
 
        #region Constructors
 
        /// <summary>
        /// The handler stays subscribed for the life of the domain, because nothing here removes
        /// it.
        /// </summary>
        public BindingRedirector()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
            _baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }
 
        #endregion
 
        #region Methods
 
 
        public void SetLogger(ILogger logger)
        {
            _logger = logger;
        }
 
        protected virtual Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName name = new AssemblyName(args?.Name);
            Trace.WriteLine(String.Format("BootStrapper.AssemblyResolver: looking for: {0}, Current Path: {1}", name, _baseDirectory));
            // The requested name's token is used for authentication when present. Otherwise the
            // file must carry this assembly's own public key.
            Assembly tmp = CreateAssembly(Path.Combine(_baseDirectory, name.Name + ".dll"), name.GetPublicKeyToken());
            if (tmp != null)
            {
                Version requested = name.Version;
                Version found = tmp.GetName().Version;
                if (found < requested)
                {
                    throw new FileLoadException(FormattableString.Invariant($"Assembly version error: {name.Name} Requested version: {name.Version} Available version (lower): {tmp.GetName().Version}"));
                }
                else if (_logger != null)
                {
                    _logger.LogInformation(FormattableString.Invariant($"Assembly redirected: {name.Name} Version {requested} => {found}"));
                }
            }
            return tmp;
        }
 
        protected static Assembly CreateAssembly(string filePath)
        {
            return CreateAssembly(filePath, null);
        }
 
        protected static Assembly CreateAssembly(string filePath,byte[] publicKeyToken)
        {
            // Returning null, here or on any failure below, tells the runtime this handler could
            // not resolve the name.
            if (!File.Exists(filePath))
            {
                return null;
            }
            // The catch swallows authentication failures too, so a file with the wrong signature
            // looks the same as a missing one.
            try
            {
                if (publicKeyToken != null)
                {
                    AssemblyAuthenticator.Authenticate(filePath, publicKeyToken);
                }
                else
                {
                    AssemblyAuthenticator.Authenticate(filePath);
                }
                return Assembly.LoadFrom(filePath);
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
