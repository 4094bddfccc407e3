/*
 * Finds the folder that should hold a named resource file: the running assembly's folder when the
 * file is there, otherwise the app domain's base directory, or its relative search path when one
 * is set.
 */
using System;
using System.IO;
using System.Reflection;

namespace VideoOS.SCH.Base
{
    public class ApplicationFolderLocater : IApplicationFolderLocater
    {
        #region IApplicationFolderLocater Members

        public string GetApplicationFolder(string resourceFileName)
        {
            string executingAssemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (!File.Exists(Path.Combine(executingAssemblyFolder, resourceFileName)))
            {
                // The fallback folder is returned without checking that the file exists in it.
                executingAssemblyFolder = AppDomain.CurrentDomain.BaseDirectory;
                if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                {
                    if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                    {
                        executingAssemblyFolder = AppDomain.CurrentDomain.RelativeSearchPath;
                    }
                    else
                    {
                        // A relative search path is resolved against the base directory into a
                        // full path.
                        executingAssemblyFolder = new DirectoryInfo(Path.Combine(executingAssemblyFolder, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                    }
                }
            }
            return executingAssemblyFolder;
        }

        #endregion
    }
}
