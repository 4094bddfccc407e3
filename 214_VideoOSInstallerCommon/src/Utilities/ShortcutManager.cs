using System;
using IWshRuntimeLibrary;
using File = System.IO.File;
using Path = System.IO.Path;

namespace VideoOS.Installer.Common.Utilities
{
    public class ShortcutManager
    {
        /// <summary>
        /// Path to shortcut or its future location
        /// </summary>
        private string _path;

        /// <summary>
        /// Initializing shortcut manager
        /// </summary>
        /// <param name="path">Path to shortcut or it's future location</param>
        public ShortcutManager(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Creates shortcut in specified location with specified settings
        /// </summary>
        /// <param name="executable">Path to executable file</param>
        /// <param name="arguments">Arguments</param>
        /// <param name="icon">Icon path</param>
        public void Create(string executable, string arguments, string icon)
        {
            try
            {
                // WshShell is a COM object, so this needs the Windows Script Host COM component to
                // be registered.
                var shell = new WshShell();

                var shortcut = (IWshShortcut) shell.CreateShortcut(_path);
                shortcut.TargetPath = executable;
                shortcut.Arguments = arguments;
                shortcut.IconLocation = icon;

                // The working directory follows the executable's folder. A relative or bare file
                // name gives an empty or relative directory.
                shortcut.WorkingDirectory = Path.GetDirectoryName(executable);

                shortcut.Save();
            }
            catch (Exception ex)
            {
                // Every failure, including COM and path errors, is wrapped in a ShortcutException.
                throw new ShortcutException("Error occurs during creating shortcut. See details:", ex);
            }
        }

        /// <summary>
        /// Deletes shortcut from specified location
        /// </summary>
        public void Remove()
        {
            try
            {
                //Shortcut exists? Then delete it
                if (File.Exists(_path))
                {
                    File.Delete(_path);
                }
            }
            catch (System.IO.IOException ex)
            {
                // The message has no space between the path and "See details:".
                throw new ShortcutException("Cannot delete shortcut: " + _path + "See details:", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new ShortcutException("Cannot delete shortcut: " + _path + "See details:", ex);
            }
        }
    }
}
