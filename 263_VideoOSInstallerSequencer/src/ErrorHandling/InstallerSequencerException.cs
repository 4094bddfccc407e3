using System;

namespace VideoOS.Installer.Sequencer.ErrorHandling
{
    /// <summary>
    /// A sequenced install, modify or uninstall failed; the message tells why.
    /// </summary>
    public class InstallerSequencerException : Exception
    {
        public InstallerSequencerException(string message)
            : base(message)
        {
        }

        public InstallerSequencerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The main package is older than the version already installed, so it is not installed.
    /// </summary>
    public class DowngradeDisallowedException : Exception
    {
        public DowngradeDisallowedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The installation would change the security scheme of the installed product, which is not
    /// allowed.
    /// </summary>
    public class SecuritySchemeChangeDisallowedException : Exception
    {
        public SecuritySchemeChangeDisallowedException(string message)
            : base(message)
        {
        }
    }
}
