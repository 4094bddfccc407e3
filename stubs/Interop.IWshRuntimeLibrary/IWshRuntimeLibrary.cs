// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary COM interop): the shell
// and its shortcut objects, with only the members that are called. Shortcut files (.lnk) are
// written by the Windows shell behind the COM object, which does not exist here, so Save fails
// with PlatformNotSupportedException and the callers report it as they report any other failure.
using System;

namespace IWshRuntimeLibrary
{
    /// <summary>A shortcut file and the properties written into it by Save.</summary>
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    /// <summary>The script host's shell object.</summary>
    public class WshShell
    {
        /// <summary>Returns the shortcut object for the .lnk file at pathLink.</summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }

        private sealed class WshShortcut : IWshShortcut
        {
            private readonly string _fullName;

            public WshShortcut(string fullName)
            {
                _fullName = fullName;
            }

            public string TargetPath { get; set; }
            public string Arguments { get; set; }
            public string IconLocation { get; set; }
            public string WorkingDirectory { get; set; }

            public void Save()
            {
                throw new PlatformNotSupportedException("The Windows Script Host cannot write the shortcut " + _fullName + " on this system.");
            }
        }
    }
}
