/*
 * Holds the fixed folder and file names the compressor uses: the client source folder, the
 * compressed output folder, the cache folder in common application data, and the parts of the zip
 * file name.
 */
using System.Globalization;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    internal static class ViewerConstants
    {
        internal static string ClientFolderName
        {
            get
            {
                return "Client";
            }
        }

        internal static string CacheClientFolderName
        {
            get
            {
                return "CachedClient";
            }
        }

        internal static string DestinationFolderName
        {
            get
            {
                return "CompressedClient";
            }
        }

        internal static string ZipFileName
        {
            get
            {
                // Joins the parts with a dot, giving "Client.zip" as the name of the zip written
                // into the output folder.
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", ZipFileNameWithoutExtention, ZipFileNameExtention);
            }
        }

        internal static string ZipFileNameWithoutExtention
        {
            get
            {
                return "Client";
            }
        }

        internal static string ZipFileNameExtention
        {
            get
            {
                return "zip";
            }
        }
    }
}
