using System.Runtime.CompilerServices;

// The event server reads the product constants (its configuration file name, the Central API prefix, the base system names).
[assembly: InternalsVisibleTo("VideoOS.Event.Server")]
