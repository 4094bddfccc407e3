using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("VideoOS.ServerConfigurator.ConfigurationProvider")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
#if RunTimeBeta
[assembly: AssemblyProduct("VideoOS.ServerConfigurator.ConfigurationProvider_at_Runtime_Beta")]
#else
[assembly: AssemblyProduct("VideoOS.ServerConfigurator.ConfigurationProvider")]
#endif
[assembly: AssemblyCulture("")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: ComVisible(false)]
[assembly: Guid("E49B6ED5-C3BA-4699-887F-F865F40F9E2E")]

[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
