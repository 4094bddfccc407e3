using System.Runtime.CompilerServices;

// The mobile server's installer plug-in shows this assembly's server-selection messages
// (Properties.Resources) on its own management-server page.
[assembly: InternalsVisibleTo("VideoOS.Mobile.InstallerWizard")]
