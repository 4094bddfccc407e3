using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Observer
{
    /// <summary>
    /// Observer abstract class, which should be inherited and updated in order to Observe the Observable (Subject).
    /// </summary>
    public abstract class Observer
    {
        /// <summary>
        /// Updated is invoked by the Observable instance Subject when it has been updated.
        /// </summary>
        /// <param name="subject">Observable subject</param>
        public abstract void Update(Observable subject);
    }
}
