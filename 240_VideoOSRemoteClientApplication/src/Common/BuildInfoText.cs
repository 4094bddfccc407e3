/*
 * Builds the About box text as up to three lines: the product name with an optional update number,
 * a "Version major.minor" line with a revision letter and 64-bit marker, and the version's own
 * string form. The parameterless Compose reads the product name, the application version and the
 * process bitness, then passes them to the overload. That overload trims each line, drops blank
 * ones and joins the rest with the platform newline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Composes the first three lines of the About box from the product name and its version data.
    /// </summary>
    internal static class BuildInfoText
    {
        private const string VersionFormat = "Version {0}";
        private const string UpdateFormat = "Update {0}";
        private const string Bitness64Suffix = " (64-bit)";

        internal static string Compose()
        {
            return Compose(
                OemResourceController.Instance.ProductNameWithVersionDisplayString,
                Application.Version,
                Environment.Is64BitProcess);
        }

        internal static string Compose(string productName, VersionEx version, bool is64BitProcess)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            string productAndUpdate = productName == null ? string.Empty : productName.Trim();
            // The update part is added only for a positive Revision: name "Client" with Revision 3
            // gives "Client Update 3", and an empty name gives just "Update 3".
            if (version.Revision > 0)
            {
                string updatePart = string.Format(CultureInfo.InvariantCulture, UpdateFormat, version.Revision);
                productAndUpdate = productAndUpdate.Length == 0
                    ? updatePart
                    : productAndUpdate + " " + updatePart;
            }

            // For example, Major 5, Minor 2 and RevisionLetter "a" give "5.2a", which becomes
            // "5.2a (64-bit)" in a 64-bit process.
            string versionNumber = string.Format(
                CultureInfo.InvariantCulture,
                "{0}.{1}{2}",
                version.Major,
                version.Minor,
                version.RevisionLetter);

            if (is64BitProcess)
            {
                versionNumber += Bitness64Suffix;
            }

            List<string> lines = new List<string>();
            // Blank lines are skipped, so an empty product name with Revision 0 leaves no empty
            // first line and the result has two lines.
            AddIfNotEmpty(lines, productAndUpdate);
            AddIfNotEmpty(lines, string.Format(CultureInfo.InvariantCulture, VersionFormat, versionNumber));
            AddIfNotEmpty(lines, version.ToString());

            return string.Join(Environment.NewLine, lines);
        }

        private static void AddIfNotEmpty(List<string> lines, string line)
        {
            if (!string.IsNullOrWhiteSpace(line))
            {
                lines.Add(line.Trim());
            }
        }
    }
}
