using System;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.ServerConfigurator.RegistrationContainer;

namespace VideoOS.ServerConfigurator.Common;

/// <summary>
/// Class to handle binding redirects in appdomains. Will redirect in which version of assemblies are used in the plugin domain.
/// </summary>
public class BindingRedirector : MarshalByRefObject
{
    private string _baseDirectory;

    /// <summary>
    /// Constructor from AppDomain
    /// </summary>
    public BindingRedirector()
    {
        //This is to handle redirect of all assemblies in the plugin domain
        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
        // Captured once, so resolution always looks in the domain's base directory, i.e. the
        // application base set by Activator.
        _baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>
    /// Redirect assembly version to available version in that directory.
    /// </summary>
    /// <param name="args"></param>
    /// <param name="sender"></param>
    /// <returns></returns>
    protected virtual Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
    {
        //Will redirect anything to our version in the same directory..

        // Strong name
        var assemblyName = new AssemblyName(args?.Name);

        // Only a file named after the simple name in the base directory is tried; its signing key
        // must match the requested token.
        var thisAssembly = CreateAssembly(Path.Combine(_baseDirectory, assemblyName.Name + ".dll"), assemblyName.GetPublicKeyToken());
        if (thisAssembly != null)
        {
            // Check the version match
            var actualVersion = assemblyName.Version;
            var availableVersion = thisAssembly.GetName().Version;

            // Accept greater available version than requested (needed for plug-ins built against another version of VideoOS.Platform.dll)
            if (availableVersion < actualVersion)
            {
                SimpleLogger.Log("BindingRedirector", "CurrentDomainAssemblyResolve: Wrong version, asking for: " + actualVersion + ", Found: " +
                                                      availableVersion);
                throw new FileLoadException(System.FormattableString.Invariant($"Assembly version error: {assemblyName.Name} Requested version: {assemblyName.Version} Available version (lower): {thisAssembly.GetName().Version}"));
            }
        }
        else
        {
            SimpleLogger.Log("BindingRedirector", "CurrentDomainAssemblyResolve: File not found: " + args?.Name);
        }

        // Null tells the runtime the assembly could not be resolved here.
        return thisAssembly;
    }

    protected static Assembly CreateAssembly(string filePath)
    {
        return CreateAssembly(filePath, null);
    }

    /// <summary>
    /// Returns null when the file is missing or authentication or loading fails; exceptions never
    /// escape.
    /// </summary>
    protected static Assembly CreateAssembly(string filePath, byte[] publicKeyToken)
    {
        if (File.Exists(filePath) == false)
        {
            return null;
        }

        try
        {
            // A null token (unsigned or neutral request) falls back to the general authentication.
            if (publicKeyToken != null)
                // The specific assembly must be signed with a certificate with the exact same public key as in the received available 
                AssemblyAuthenticator.Authenticate(filePath, publicKeyToken);
            else
                AssemblyAuthenticator.Authenticate(filePath);
            return Assembly.LoadFrom(filePath);
        }
        catch
        {
            return null;
        }
    }
}
