using System;
using System.Globalization;
using System.IO;
using VideoOS.Shared;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Retrieve common paths for data 
    /// </summary>
    public class ApplicationDataPath
    {
		/// <summary>
        /// Build full application data registry path for selected OEM Company and Product data.
        /// </summary>
        /// <param name="valueName">Name of value to be stored at the end of the string. If null, the
        /// path should lead to a key direcory.</param>
        /// <returns>Full absolute registry key path</returns>
        public static string BuildApplicationDataRegistryPath(string valueName = null)
        {
            string ret;

			//Build path for the OEM specific data
        	string relativeDataSubPath = OemResourceController.Instance.RelativeDataSubPath;
        	// Strips one leading and one trailing backslash so the format below gives exactly one
        	// separator on each side. Only one character is removed at each end.
        	if (relativeDataSubPath.StartsWith("\\")) 
				relativeDataSubPath = relativeDataSubPath.Remove(0, 1);
			if(relativeDataSubPath.EndsWith("\\")) 
				relativeDataSubPath = relativeDataSubPath.Remove(relativeDataSubPath.Length -1, 1);
			
			// A null or empty valueName gives the key path itself rather than a value path.
			if (string.IsNullOrEmpty(valueName))
			{
				ret = string.Format(CultureInfo.InvariantCulture, @"HKEY_CURRENT_USER\Software\{0}", relativeDataSubPath);
			}
			else
			{
				ret = string.Format(CultureInfo.InvariantCulture, @"HKEY_CURRENT_USER\Software\{0}\{1}", relativeDataSubPath, valueName);
			}

			
            return ret;
        }

        /// <summary>
        /// Build full application data file path for the product.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string BuildApplicationDataFilePath(string filename = null)
        {
            return BuildApplicationDataFilePath(filename, false);
        }

		/// <summary>
		/// Build full application data file path for the product.
		/// <para><b>suppressCreateDirectory</b> controls whether the directory is created</para>
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="suppressCreateDirectory"></param>
		/// <returns></returns>
		public static string BuildApplicationDataFilePath(string filename, bool suppressCreateDirectory)
		{
            string basePath = string.Empty;

            // Only the app-container branch consults HasBroadFileSystemAccess; outside a
            // container, the configuration decides the base.
            if (NativeMethods.IsAppContainer)
            {
                // In an app container, the roaming application data is resolved through the native helper;
                // it is only created when the container has no broad file system access.
                bool useSharedRoamingAppData = NativeMethods.HasBroadFileSystemAccess;
                basePath = NativeMethods.GetRoamingApplicationData(!useSharedRoamingAppData);
            }
            else
            {
                // The data path can be configured in the client configuration file
                basePath = ClientApplicationConfiguration.AbsoluteDataPathByEnvironmentSpecialFolder;
                // When a special-folder data path is configured, its value is discarded and the
                // roaming folder from the native helper is used instead.
                if (!string.IsNullOrEmpty(basePath))
                {
                    // Trickery needed to get the ordinary folder that is used in the environment, see above
                    basePath = NativeMethods.GetRoamingApplicationData(false);
                }
                else
                {
                    basePath = ClientApplicationConfiguration.AbsoluteDataPathByText;
                }
            }

            // Build path for the OEM specific data
            string filePath = Path.Combine(basePath, OemResourceController.Instance.RelativeDataSubPath);

			if (suppressCreateDirectory == false)
			{
				// If directory creation fails, the result becomes "" and a given filename is then
				// returned as a bare relative name. Callers must handle a relative or empty
				// result.
				try
				{
					Directory.CreateDirectory(filePath);
				}
				catch (Exception)
				{
					filePath = "";
				}
			}

			// The filename is appended after the directory is created, so only the directory is
			// made, never a file.
			if (string.IsNullOrEmpty(filename) == false)
			{
				filePath = Path.Combine(filePath, filename);
			}
			return filePath;
		}

		/// <summary>
		/// Build full common application data file path with inserted subpath.
		/// </summary>
		/// <param name="pathAddition"></param>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static string BuildCommonApplicationDataFilePath(string pathAddition, string filename)
		{
			return BuildCommonApplicationDataFilePath(pathAddition, filename, false);
		}

		/// <summary>
		/// Build full common application data file path with inserted subpath.
		/// <para><b>suppressCreateDirectory</b> controls whether the directory is created</para>
		/// </summary>
		/// <param name="pathAddition"></param>
		/// <param name="filename"></param>
		/// <param name="suppressCreateDirectory"></param>
		/// <returns></returns>
        public static string BuildCommonApplicationDataFilePath(string pathAddition, string filename, bool suppressCreateDirectory)
        {
            // In an app container without broad file system access, LocalApplicationData is used instead
            // of the machine-wide CommonApplicationData folder.
            string commonBasePath = GetCommonDataBasePath();

            // Build path for the manufacturer & product common OEM specific data
            string filePath = Path.Combine(commonBasePath, OemResourceController.Instance.CompanyNameString);
            filePath = Path.Combine(filePath, OemResourceController.Instance.ProductNameString);

            if (string.IsNullOrEmpty(pathAddition) == false)
            {
                filePath = Path.Combine(filePath, pathAddition);
            }

            // suppressCreateDirectory true skips both creation and the failure fallback, so the
            // path is returned even if it does not exist.
            if (suppressCreateDirectory == false)
            {
                try
                {
                    Directory.CreateDirectory(filePath);
                }
                catch (Exception)
                {
                    filePath = "";
                }
            }

            if (string.IsNullOrEmpty(filename) == false)
            {
                filePath = Path.Combine(filePath, filename);
            }
            return filePath;
        }

        /// <summary>
        /// Build full common application data file path with an array of inserted subpaths.
        /// Directory is created+verified.
        /// </summary>
        /// <param name="pathAdditions">String array containing subpath additions. If some of the elements are empty they are not added to the path.</param>
        /// <returns></returns>
        public static string BuildCommonApplicationDataFilePath(string[] pathAdditions = null)
        {
            // In an app container without broad file system access, LocalApplicationData is used instead
            // of the machine-wide CommonApplicationData folder.
            string commonBasePath = GetCommonDataBasePath();

            // Build path for the manufacturer & product common OEM specific data
            string filePath = Path.Combine(commonBasePath, OemResourceController.Instance.CompanyNameString);
            filePath = Path.Combine(filePath, OemResourceController.Instance.ProductNameString);

            // A null array or empty entries add nothing; the company/product directory is still
            // created.
            if (pathAdditions != null)
            {
                foreach (string singlePath in pathAdditions)
                {
                    if (string.IsNullOrEmpty(singlePath) == false)
                    {
                        filePath = Path.Combine(filePath,singlePath);
                    }
                }
            }

            // This overload always creates the directory; on failure it returns "", never a
            // partial path.
            try
            {
                Directory.CreateDirectory(filePath);
            }
            catch (Exception)
            {
                filePath = "";
            }

            return filePath;
        }

        /// <summary>
        /// Base path used as the machine-wide data root. In an app container without broad
        /// file system access, LocalApplicationData is used instead of CommonApplicationData.
        /// </summary>
        private static string GetCommonDataBasePath()
        {
            // Any other case, including an app container with broad access, uses the machine-wide
            // folder.
            if (NativeMethods.IsAppContainer && !NativeMethods.HasBroadFileSystemAccess)
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        /// <summary>
        /// Build full temporary data file path with an array of inserted subpaths.
        /// Directory is created.
        /// </summary>
        /// <param name="pathAdditions">String array containing subpath additions. If some of the elements are empty they are not added to the path.</param>
        /// <returns></returns>
        public static string BuildTemporaryFilePath(params string[] pathAdditions)
        {
            // Sits under the user's temp folder plus company and product names, so different
            // products do not share temp directories.
            string tempPath = Path.GetTempPath();

            //Build path for the OEM common specific temporary data
            string filePath = Path.Combine(tempPath, OemResourceController.Instance.CompanyNameString);
            filePath = Path.Combine(filePath, OemResourceController.Instance.ProductNameString);

            if (pathAdditions != null)
            {
                foreach (string singlePath in pathAdditions)
                {
                    if (string.IsNullOrEmpty(singlePath) == false)
                    {
                        filePath = Path.Combine(filePath, singlePath);
                    }
                }
            }

            try
            {
                Directory.CreateDirectory(filePath);
            }
            catch (Exception)
            {
                filePath = "";
            }

            return filePath;
        }
    }
}
