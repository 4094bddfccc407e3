/*
 * Loads a type named by a five-part assembly-qualified string from a DLL, trying a separate
 * AppDomain first and falling back to the current one, then converts the object through an
 * ICompatibilityProvider. One process-wide instance holds a cache keyed by name plus folder, so
 * repeated requests return the same object until ClearInstanceCache is called. The DLL is
 * authenticated before any load. In a new AppDomain a BindingRedirector is created first, so that
 * dependency loads in that domain go through its resolve handler. Cached remote objects get a
 * lease sponsor so their lifetime keeps being renewed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.ServerConfigurator.RegistrationContainer;

namespace VideoOS.ServerConfigurator.Common;

public class Activator : IActivator
{
    private static Activator _instance;
    /// <summary>
    /// Created on first access; all callers share this one cache.
    /// </summary>
    public static Activator Instance => _instance ?? (_instance = new Activator());

    /// <summary>
    /// Values are stored after conversion by the compatibility provider, so a cache hit is cast
    /// straight to T.
    /// </summary>
    private readonly Dictionary<string, object> _instanceCache = new Dictionary<string, object>();
    private ISponsor _infiniteSponsor = new InfiniteSponsor();

    public T CreateInstance<T>(string assemblyQualifiedName, string assemblyLocation, ILogger logger)
    {
        // Default path: use the cache, try a separate AppDomain, and convert with a plain cast.
        return CreateInstance<T>(assemblyQualifiedName, assemblyLocation, logger, true, out _, appDomainBase: null, false, DefaultCompatibilityProvider.Instance);
    }

    public T CreateInstance<T>(string assemblyQualifiedName, string assemblyLocation, ILogger logger, out bool newInstance, ICompatibilityProvider compatibilityProvider)
    {
        return CreateInstance<T>(assemblyQualifiedName, assemblyLocation, logger, true, out newInstance, appDomainBase: null, false, compatibilityProvider);
    }

    public void ClearInstanceCache()
    {
        _instanceCache.Clear();
    }

    public T CreateInstance<T>(string assemblyQualifiedName, string assemblyLocation, ILogger logger, bool useInstanceCache, out bool newInstance, string appDomainBase, bool createLocal, ICompatibilityProvider compatibilityProvider)
    {
        if (assemblyQualifiedName == null)
        {
            throw new ArgumentNullException(nameof(assemblyQualifiedName));
        }

        if (compatibilityProvider == null)
        {
            throw new ArgumentNullException(nameof(compatibilityProvider));
        }

        // A null folder defaults to the directory of this assembly; CodeBase is a URI, so
        // LocalPath turns it into a file system path.
        assemblyLocation ??= Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

        // Plain concatenation with no separator; a hit returns before any parsing, authentication
        // or logging.
        var cacheKey = assemblyQualifiedName + assemblyLocation;
        if (useInstanceCache && _instanceCache.TryGetValue(cacheKey, out var result))
        {
            newInstance = false;
            return (T)result;
        }

        newInstance = true;

        var assemblyQualifiedNameParts = new AssemblyQualifiedName(assemblyQualifiedName);

        if (assemblyQualifiedNameParts.PartCount != 5)
        {
            logger?.LogError(System.FormattableString.Invariant($"AssemblyQualifiedName = '{assemblyQualifiedName}' does not contain 5 commaseparated parts. it contains {assemblyQualifiedNameParts.PartCount} parts."));
            return default;
        }

        try
        {
            // The file is the second part plus ".DLL", e.g. "AsmName.DLL" inside the chosen
            // folder.
            var actualAssemblyLocation = Path.Combine(assemblyLocation, assemblyQualifiedNameParts.AssemblyFileName);
            // If authentication throws, the outer catch logs and rethrows, so nothing is loaded.
            AssemblyAuthenticator.Authenticate(actualAssemblyLocation);

            object instance = null;

            // If this fails it is probably unsatisfield dependencies like another .dll
            if (createLocal == false)
                try
                {
                    // OK to do it this way - even if DLL is of unknown type
                    var appDomainSetup = new AppDomainSetup();
                    // An explicit appDomainBase replaces the plugin folder as the probing root of
                    // the new domain.
                    if (appDomainBase != null)
                        appDomainSetup.ApplicationBase = appDomainBase;
                    else
                        appDomainSetup.ApplicationBase = assemblyLocation;
                    appDomainSetup.DisallowApplicationBaseProbing = false;
                    // Configuration binding redirects are turned off; version mismatches are left
                    // to the AssemblyResolve handler that BindingRedirector registers.
                    appDomainSetup.DisallowBindingRedirects = true;
                    appDomainSetup.DisallowCodeDownload = false;
                    appDomainSetup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                    appDomainSetup.LoaderOptimization = LoaderOptimization.MultiDomainHost;

                    // Create sub-AppDomain from current - will inherit all permissions from this domain
                    AppDomain actionAppDomain = AppDomain.CreateDomain(assemblyQualifiedName, null, appDomainSetup);
                    var commonDllpath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath),
                        "VideoOS.ServerConfigurator.Common.dll");
                    // Must run before the plugin type is created, because the BindingRedirector
                    // constructor registers its resolve handler in the new domain; the returned
                    // handle is not kept.
                    actionAppDomain.CreateInstanceFrom(commonDllpath, "VideoOS.ServerConfigurator.Common.BindingRedirector");
                    // For a MarshalByRefObject type, Unwrap yields a proxy to the object living in
                    // the other domain.
                    instance = actionAppDomain.CreateInstanceFrom(actualAssemblyLocation, assemblyQualifiedNameParts.FullTypeName)?.Unwrap();
                    logger?.LogInfo(System.FormattableString.Invariant($"{assemblyQualifiedName} in {assemblyLocation} created succesfully in separate AppDomain: {actionAppDomain?.FriendlyName} (Id = {actionAppDomain?.Id})"));
                }
                catch (SerializationException)
                {
                    //ignore, just for debug - can be used to break at..
                }
                catch (Exception e)
                {
                    logger?.LogError(System.FormattableString.Invariant($"{assemblyQualifiedName} in {assemblyLocation} created succesfully cannot be created in separate AppDomain. An exception was thrown: {e}"));
                }

            // Reached with null when createLocal is true or the remote attempt failed or threw; a
            // SerializationException there is swallowed without logging.
            if (instance == null)
            {
                instance = System.Activator.CreateInstanceFrom(actualAssemblyLocation, assemblyQualifiedNameParts.FullTypeName)?.Unwrap();
                logger?.LogInfo(System.FormattableString.Invariant($"{assemblyQualifiedName} in {assemblyLocation} created succesfully in current AppDomain: {AppDomain.CurrentDomain.FriendlyName} (Id = {AppDomain.CurrentDomain.Id}"));
            }

            // With the default provider this is a direct cast, so a wrong type throws
            // InvalidCastException, which is logged and rethrown below.
            var typedResult = compatibilityProvider.GetCompatibleType<T>(instance);

            // Only cached objects get a sponsor; the lease exists only for MarshalByRefObject
            // instances, otherwise the null chain stops silently.
            if (useInstanceCache)
            {
                // return an infinite "sponsor" for the remote instances
                ((instance as MarshalByRefObject)?.GetLifetimeService() as ILease)?.Register(_infiniteSponsor);

                // Cache it
                _instanceCache[cacheKey] = typedResult;
            }

            return typedResult;
        }
        catch (Exception e1)
        {
            // Any failure after the part-count check is logged and then rethrown unchanged.
            logger?.LogError(e1.ToString());
            throw;
        }
    }

    /// <summary>
    /// Splits on every comma and trims each piece; a type name that itself contains commas, such as
    /// a generic, changes the part count and fails the five-part check.
    /// </summary>
    private class AssemblyQualifiedName
    {
        private string[] _qualifiedNameparts;

        internal AssemblyQualifiedName(string assemblyQualifiedName)
        {
            _qualifiedNameparts = assemblyQualifiedName.Split(',').Select(x => x.Trim()).ToArray();
        }

        internal string AssemblyFileName => _qualifiedNameparts[1] + ".DLL";
        internal string FullTypeName => _qualifiedNameparts[0];

        internal int PartCount => _qualifiedNameparts.Length;
    }
}
