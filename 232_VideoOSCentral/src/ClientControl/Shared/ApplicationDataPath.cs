using System;
using System.Configuration;
using System.IO;
using VideoOS.Central.Shared;

namespace VideoOS.Central.ClientControl.Shared
{
    /// <summary>
    /// Manage the path information used for storing client data on the computer.
    /// 
    /// This static method operates independent of the rest of the settings software
    /// </summary>
    public class ApplicationDataPath
    {
        /// <summary>
        /// Build and ensure that the application data path exists
        /// </summary>
        /// <param name="filename">File to append to the path - null if path only</param>
        /// <returns>path to store application data
        /// 
        /// Based on a general scheme, or more specified scheme defined by the AbsoluteDataPathByEnvironmentSpecialFolder and in the configuration file:
        ///   <add key="AbsoluteDataPathByText" value="C:\Drarivel\DRARIVEL_Client"/>
        ///   
        /// VideoOS\ProductName and the additional filename shown if supplied
        /// </returns>
        public static string BuildApplicationDataFilePath(string filename)
        {
            // Any value other than an empty string selects the roaming application data folder.
            // This includes a missing key, which gives null.
            string pathname = System.Configuration.ConfigurationManager.AppSettings["AbsoluteDataPathByEnvironmentSpecialFolder"];
            if (pathname != "")
            {
                try
                {
                    pathname = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    System.IO.Directory.CreateDirectory(pathname);
                }
                catch (Exception)
                {
                    // An empty path here makes the code fall back to AbsoluteDataPathByText.
                    pathname = "";
                }
            }

            if (pathname == "")
            {
                // Using a directory explicitly defined by hard coding
                pathname = System.Configuration.ConfigurationManager.AppSettings["AbsoluteDataPathByText"];

                // A missing AbsoluteDataPathByText key gives null, which passes this test.
                // CreateDirectory(null) then throws, and the catch resets the path to an empty
                // string.
                if (pathname != "")
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(pathname);
                    }
                    catch (Exception)
                    {
                        pathname = "";
                    }
                }
            }

            // Store <company name>\<product name> information
            string baseDirectory = EnvContainer.Instance.companyNameShort + @"\" + EnvContainer.Instance.productName + @"\";
            // When pathname is empty, Combine returns the relative path company\product\, which
            // then resolves against the working directory.
            string directory = System.IO.Path.Combine(pathname, baseDirectory);

            try
            {
                System.IO.Directory.CreateDirectory(directory);
            }
            catch (Exception)
            {
                // If the directory cannot be created, the result is just the filename, or an empty
                // string when no filename is given.
                directory = "";
            }

            if (filename != null && filename != "")
                directory = System.IO.Path.Combine(directory, filename);

            return directory;
        }
    }
}
