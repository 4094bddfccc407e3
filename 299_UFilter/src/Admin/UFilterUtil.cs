/*
 * Writes files into a "ufilter" folder under the system temp path and deletes ones there that were
 * created over a day ago. The redirect writer builds a small HTML page that refreshes at once to a
 * local index.html beside the running assembly. It passes an image path and a one-line,
 * URL-encoded JSON config in the link's fragment, then saves the page through the generic temp
 * writer.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace UFilter.Admin
{
    /// <summary>
    /// Utility methods for UFilter.
    /// </summary>
    public static class UFilterUtil
    {
        private static readonly string TempDir = Path.Combine(Path.GetTempPath(), "ufilter");

        public static string WriteFileToTempDir(string filename, byte[] data)
        {
            Directory.CreateDirectory(TempDir);
            var filePath = Path.Combine(Path.GetTempPath(), "ufilter", filename);
            // FileMode.Create overwrites an existing file of the same name, so reusing a guidStr
            // replaces the earlier page.
            using (var f = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                f.Write(data, 0, data.Length);
                return filePath;
            }
        }

        /// <summary>
        /// Returns full path to redirect HTML file.
        /// </summary>
        public static string WriteStreamConfigRedirectHtmlToTemp(string guidStr, string imagePath, string streamConfig)
        {
            var dirName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (dirName == null) throw new InvalidOperationException();
            var scuiPath = Path.Combine(dirName, "scui", "index.html");
            // Parsing and then reserialising collapses the config to one line without indentation;
            // invalid JSON throws here, before any file is written.
            var configOneLine = WebUtility.UrlEncode(JsonConvert.SerializeObject(JsonConvert.DeserializeObject(streamConfig)));
            var html = "<meta charset=\"utf-8\">\n" +
                       "<meta http-equiv=\"Refresh\" content=\"0; url='file://" +
                       scuiPath + "#/" +
                       "&image_url=file://" + imagePath + "&data=" + configOneLine + "'\" />\n";
            // UTF-8 keeps any non-ASCII character in the paths intact, so such paths still
            // link.
            return WriteFileToTempDir(guidStr + ".html", Encoding.UTF8.GetBytes(html));
        }

        /// <summary>
        /// Deletes temporary files which are older than 1 day.
        /// </summary>
        public static void CleanupOldTempFiles()
        {
            if (!Directory.Exists(TempDir)) return;
            var threshold = DateTime.Now - TimeSpan.FromDays(1);
            foreach (var file in Directory.GetFiles(TempDir))
            {
                // Age is judged by local creation time, and only files directly in the folder are
                // checked, not subfolders.
                if (File.GetCreationTime(file) < threshold) File.Delete(file);
            }
        }
    }
}
