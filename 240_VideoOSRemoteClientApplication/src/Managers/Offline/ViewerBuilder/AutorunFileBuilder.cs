/*
 * Writes an autorun.inf into a destination folder and creates the folder if needed; a file that
 * already exists is left untouched.
 */
namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;

using System;
using System.Globalization;
using System.IO;
using System.Text;

internal class AutorunFileBuilder
{
    private string _fileName = "autorun.inf";
    /// <summary>
    /// Placeholder 0 is the line break, 1 is the relative application path used for both open and
    /// icon, and 2 is the action text.
    /// </summary>
    private string _fileContentFormat = "[autorun]{0}open={1}{0}icon={1}{0}action={2}";

    internal void Create(string destinationFolderPath, string relativeApplicationPath, string action)
    {
        DirectoryInfo destinationDirectory = new DirectoryInfo(destinationFolderPath);
        if (!destinationDirectory.Exists)
        {
            destinationDirectory.Create();
        }

        FileInfo autorunFile = new FileInfo(Path.Combine(destinationDirectory.FullName, _fileName));
        if (autorunFile.Exists)
        {
            return;
        }

        string content = string.Format(CultureInfo.InvariantCulture, this._fileContentFormat, Environment.NewLine, relativeApplicationPath, action);
        // The file is written as UTF-16 through Encoding.Unicode.
        File.WriteAllText(autorunFile.FullName, content, Encoding.Unicode);
    }
}
