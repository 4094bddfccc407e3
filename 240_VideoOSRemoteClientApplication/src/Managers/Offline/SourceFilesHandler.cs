namespace VideoOS.RemoteClient.Application.Managers.Offline;

using Common;

using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;

internal static class SourceFilesHandler
{
    /// <summary>
    /// Fixed name of the shared temporary root; each process gets its own subfolder named by its
    /// process id.
    /// </summary>
    private static string _sourceFileStr = "1";
    private static int _processId = 0;

    /// <summary>
    /// Gets the current process id.
    /// </summary>
    private static int ProcessId
    {
        get
        {
            // The id is cached, with 0 meaning not yet read.
            if (_processId == 0)
            {
                _processId = Process.GetCurrentProcess().Id;
            }

            return _processId;
        }
    }

    /// <summary>
    /// Gets the directory path, where all files are extracted to.
    /// </summary>
    private static string WorkingDirectory
    {
        get
        {
            return ApplicationDataPath.BuildTemporaryFilePath(_sourceFileStr);
        }
    }

    /// <summary>
    /// Gets the process specific directory path, where files are extracted to.
    /// </summary>
    private static string CurrentWorkingDirectory
    {
        get
        {
            return ApplicationDataPath.BuildTemporaryFilePath(_sourceFileStr, ProcessId.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Creates a unique temporary directory for server files.
    /// </summary>
    /// <returns>The directory path.</returns>
    public static string CreateTemporaryDirectory()
    {
        return GetUniqueFolder(CurrentWorkingDirectory, 0);
    }

    /// <summary>
    /// Returns the first free numeric folder name, for example 0, 1, 2, and does not create it, so
    /// two callers can receive the same path before either one creates it.
    /// </summary>
    private static string GetUniqueFolder(string path, int index)
    {
        string fileName = Path.Combine(path, index.ToString(CultureInfo.InvariantCulture));
        if (Directory.Exists(fileName))
        {
            return GetUniqueFolder(path, ++index);
        }

        return fileName;
    }

    /// <summary>
    /// Tries to remove the server file.
    /// It is ignored if it fails or the directory doesn't exist.
    /// </summary>
    /// <param name="path">The directory path.</param>
    public static void RemoveTemporaryDirectory(string path)
    {
        try
        {
            if (path != null && Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
        catch
        {
            // Ignore exceptions for serverFiles not existing
        }
    }

    /// <summary>
    /// Removes all server files with the current process id.
    /// </summary>
    public static void RemoveAllTemporaryDirectories()
    {
        try
        {
            if (Directory.Exists(CurrentWorkingDirectory))
            {
                Directory.Delete(CurrentWorkingDirectory, true);
            }
        }
        catch
        {
            // Ignore exceptions for directory not existing
        }
        // Runs even when deleting this process's folder fails, so folders left by ended processes
        // are still cleaned up.
        RemoveUnusedTemopraryDirectories();
    }

    public static void RemoveUnusedTemopraryDirectories()
    {
        try
        {
            if (Directory.Exists(WorkingDirectory))
            {
                string[] directories = Directory.GetDirectories(WorkingDirectory);

                foreach (string directory in directories)
                {
                    var dirInfo = new DirectoryInfo(directory);
                    // Only folders whose names parse as process ids are looked at; any other
                    // folder is left alone.
                    if (int.TryParse(dirInfo.Name, out var processId))
                    {
                        try
                        {
                            // Throws ArgumentException when no process has this id, so the folder
                            // is treated as left over. The id may have been reused by an unrelated
                            // process, which keeps the folder.
                            Process.GetProcessById(processId);
                        }
                        catch (ArgumentException)
                        {
                            RemoveTemporaryDirectory(directory);
                        }
                        catch (InvalidOperationException)
                        {
                            // Controller not started properly
                        }
                    }
                }
            }
        }
        catch
        {
            // Ignore exceptions for serverFiles not existing
        }
    }
}
