using System.Runtime.CompilerServices;

// The administration add-in (VideoOS.Administration.Addin, 080) names the system monitor dashboard
// categories and server types with this assembly's Properties.Resources texts.
[assembly: InternalsVisibleTo("VideoOS.Administration.Addin")]
