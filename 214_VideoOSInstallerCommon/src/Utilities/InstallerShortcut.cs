/*
 * Creates and deletes a Windows shell shortcut file at a path fixed at construction, using the
 * Windows Script Host COM library, and rethrows failures from either operation wrapped in
 * ShortcutException.
 */
using System;
using IWshRuntimeLibrary;
using System.IO;

namespace VideoOS.Installer.Common.Utilities
{
    public class InstallerShortcut
    {
        /// <summary>
        /// Path of the shortcut file itself, used both when saving and when deleting; it is set
        /// only in the constructor.
        /// </summary>
        private string _path;

        public InstallerShortcut(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Create new shortcut to executable with arguments and icon
        /// </summary>
        /// <param name="executable">Path to executable for starting.</param>
        /// <param name="arguments">Arguments which will pass to program.</param>
        /// <param name="icon">Path to icon file.</param>
        public void Create(string executable, string arguments, string icon)
        {
            try
            {
                WshShell shell = new WshShell();
                // This prepares a shortcut object for the path; nothing is written to disk until
                // Save is called.
                IWshShortcut link = (IWshShortcut)shell.CreateShortcut(_path);
                link.TargetPath = executable;
                link.Arguments = arguments;
                link.IconLocation = icon;
                // The program starts in the executable's own folder.
                link.WorkingDirectory = Path.GetDirectoryName(executable);
                link.Save();
            }
            catch (Exception exception)
            {
                // Every exception here, COM errors included, is wrapped, and the original is kept
                // as the inner exception.
                throw new ShortcutException("Error occurs during creating shortcut. See details:", exception);
            }
        }

        /// <summary>
        /// Remove shortcut
        /// </summary>
        public void Remove()
        {
            try
            {
                // A missing shortcut is not an error, so Remove then does nothing.
                if (System.IO.File.Exists(_path))
                {
                    System.IO.File.Delete(_path);
                }
            }
            catch (IOException exception)
            {
                // Only IO and access-denied errors are wrapped; other exception types pass through
                // unchanged.
                throw new ShortcutException("Cannot delete shortcut: " + _path + "See details:", exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw new ShortcutException("Cannot delete shortcut: " + _path + "See details:", exception);
            }
        }
    }
}
