using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using wf = System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Collection of utility classes for creating unique file paths.
    /// </summary>
    static class UniqueFileCreator
    {
        /// <summary>
        /// Returns a unique file name by appending a number if the file already exists.
        /// </summary>
        internal static string GetUniqueFileName(string fullpath)
        {
            // Only the name collides here; the caller is still the one who creates the file.
            var originalFile = new FileInfo(fullpath);
            if (Directory.Exists(originalFile.DirectoryName) && originalFile.Exists)
            {
                // Numbering starts at 2. For example "clip.avi" becomes "clip (2).avi", then "clip
                // (3).avi".
                return AppendNumberToFileName(originalFile, 2);
            }
            else
            {
                return fullpath;
            }
        }

        /// <summary>
        /// Always builds the name from the original fi, so the suffixes do not pile up: each try
        /// replaces the last one instead of producing "clip (2) (3).avi".
        /// </summary>
        static string AppendNumberToFileName(FileInfo fi, int number)
        {
            //insert string before extension of filename
            var newName = fi.Name.Insert(fi.Name.Length - fi.Extension.Length, string.Format(CultureInfo.InvariantCulture, " ({0})", number));
            // Nothing is reserved on disk, so another writer can take the returned name between
            // this check and the file's creation.
            var potentialFile = new FileInfo(Path.Combine(fi.DirectoryName, newName));

            if (potentialFile.Exists)
            {
                return AppendNumberToFileName(fi, ++number);
            }
            else
            {
                return potentialFile.FullName;
            }
        }
    }

    /// <summary>
    /// Despite the names, these methods only choose a path; none of them creates a directory or a
    /// file.
    /// </summary>
    static class UniquePathCreator
    {
        /// <summary>
        /// Creates an unique directory based on the input path.
        /// </summary>
        /// <param name="path">Directory path, no file.</param>
        /// <returns>Directory with a 'uniqueid' attached to it only if it already existed.</returns>
        internal static string CreateUniqueDirectory(string path)
        {
            return CreateUniqueDirecotry(path, 0, null);
        }

        /// <summary>
        /// Creates an unique directory based on the input path.
        /// </summary>
        /// <param name="path">Directory path, no file.</param>
        /// <param name="ignorePaths">Paths to ignore when testing for unique directory.</param>
        /// <returns>Directory with a 'uniqueid' attached to it only if it already existed.</returns>
        internal static string CreateUniqueDirectory(string path, IEnumerable<string> ignorePaths)
        {
            return CreateUniqueDirecotry(path, 0, ignorePaths);
        }

        /// <summary>
        /// Creates a unique path for a particular file.
        /// </summary>
        /// <param name="fullFilepath">The path to the file.</param>
        /// <returns>Path with a uniqueID attached to the directory name only if the file exists.</returns>
        /// <example><code>var uniquePath = UniquePathCreator.CreateUniquePath(@"c:\test.avi");</code></example>
        internal static string CreateUniquePath(string fullFilepath)
        {
            return CreateUniquePath(fullFilepath, 0);
        }

        /// <summary>
        /// The first retry is numbered 2, not 1. For example "Export", then "Export (2)", then
        /// "Export (3)".
        /// </summary>
        static string CreateUniqueDirecotry(string path, int index, IEnumerable<string> ignorePaths)
        {
            string potentialPath;
            if (index == 0)
            {
                potentialPath = path;
            }
            else
            {
                potentialPath = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", path, index + 1);
            }

            if (Directory.Exists(potentialPath))
            {
                // An existing directory found in ignorePaths is accepted as-is; the match is an
                // exact, case-sensitive string comparison.
                if (ignorePaths == null || !ignorePaths.Contains(potentialPath))
                {
                    return CreateUniqueDirecotry(path, ++index, ignorePaths); // Try again with a newly 'uniquefied' path.
                }
            }
            return potentialPath;
        }

        static string CreateUniquePath(string fullFilepath, int index)
        {
            string potentialPath;
            if (index == 0)
            {
                potentialPath = fullFilepath;
            }
            else
            {
                var fi = new FileInfo(fullFilepath);
                // The number goes on the parent directory, not the file. For example c:\out\a.avi
                // becomes c:\out (2)\a.avi.
                var directoryWithId = Path.Combine(string.Format(CultureInfo.InvariantCulture, "{0} ({1})", fi.Directory.FullName, index + 1), fi.Name);
                potentialPath = directoryWithId;
            }

            // Only file existence is tested, so a numbered directory that exists but lacks this
            // file is accepted.
            if (File.Exists(potentialPath))
            {
                return CreateUniquePath(fullFilepath, ++index); // Try again with a newly 'uniquefied' path.
            }
            else
            {
                return potentialPath;
            }
        }
    }

    /// <summary>
    /// Contains handy utility methods.
    /// </summary>
    public abstract class Utilities
    {
        /// <summary>
        /// Concatenate the shortcut to the name if exist, e.g. "(F1) Video"
        /// </summary>
        /// <param name="name">The name of the displayname.</param>
        /// <param name="shortcut">The shortcut.</param>
        public static string BuildDisplayNameWithShortcut(string name, string shortcut)
        {
            // A null or empty shortcut returns name unchanged, and that name may itself be null.
            if (string.IsNullOrEmpty(shortcut))
            {
                return name;
            }
            return string.Format(CultureInfo.InvariantCulture, "({0}) {1}", shortcut, name);
        }

        /// <summary>
        /// Compares two array lists.
        /// </summary>
        /// <param name="arrayListA">The first array list.</param>
        /// <param name="arrayListB">The second array list.</param>
        /// <returns>True if the array lists are equal, false otherwise.</returns>
        public static bool CompareArrayLists(ArrayList arrayListA, ArrayList arrayListB)
        {
            if (arrayListA == null && arrayListB == null)
            {
                return true;
            }

            if (arrayListA == null || arrayListB == null)
            {
                return false;
            }

            if (arrayListA.Count != arrayListB.Count)
            {
                return false;
            }

            for (int i = 0; i < arrayListA.Count; i++)
            {
                // Compares with the element's own Equals, so a null element in A throws; list
                // order matters.
                if (arrayListA[i].Equals(arrayListB[i]) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the focused (active) WPF control.
        /// </summary>
        /// <returns>The WPF control that has the focus if there is one, null otherwise.</returns>
        public static IInputElement GetWPFActiveControl()
        {
            return Keyboard.FocusedElement;
        }

        /// <summary>
        /// Gets the focused (active) Windows Forms control.
        /// </summary>
        /// <returns>The Windows Forms control that has the focus if there is one, null otherwise.</returns>
        public static wf.Control GetWindowsFormsActiveControl()
        {
            wf.Control activeControl = null;

            IntPtr focus = NativeMethods.GetFocus();

            // A zero handle means no window on this thread has focus. FromHandle returns null for
            // windows that are not Windows Forms controls.
            if (focus != IntPtr.Zero)
            {
                activeControl = wf.Control.FromHandle(focus);
            }

            return activeControl;
        }

        /// <summary>
        /// Checks if any kind of input control is focused, including WPF and WindowsForms.
        /// </summary>
        /// <returns><c>true</c> if input control is focused false if otherwise</returns>
        public static bool IsInputControlFocused()
        {
            IInputElement wpfControl = GetWPFActiveControl();

            // Any WPF element holding focus decides the result, even a non-text one, so Windows
            // Forms focus is checked only when WPF reports none.
            if (wpfControl != null)
            {
                if (wpfControl is TextBox || wpfControl is RichTextBox)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            wf.Control windowsFormsControl = GetWindowsFormsActiveControl();

            if (windowsFormsControl != null)
            {
                if (windowsFormsControl is System.Windows.Forms.TextBox || windowsFormsControl is System.Windows.Forms.RichTextBox)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads an image from a resource in the executing assembly.
        /// </summary>
        /// <param name="resourceName">resource name</param>
        /// <returns>bitmap</returns>
        internal static System.Windows.Media.Imaging.BitmapSource LoadImage(string resourceName)
        {
            return LoadImage(Assembly.GetExecutingAssembly(), resourceName);
        }

        /// <summary>
        /// Loads an image from a resource of an assembly.
        /// </summary>
        /// <param name="assembly">assembly to get resource from</param>
        /// <param name="resourceName">resource name</param>
        /// <returns>The image</returns>
        public static System.Windows.Media.Imaging.BitmapSource LoadImage(Assembly assembly, string resourceName)
        {
            // Resource names are prefixed with the assembly's simple name. For example
            // "Icons.play.png" is looked up as "<AssemblyName>.Icons.play.png". A missing resource
            // gives a null stream, which the converter rejects.
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + resourceName))
            {
                ImageSourceConverter isc = new ImageSourceConverter();
                return isc.ConvertFrom(stream) as System.Windows.Media.Imaging.BitmapSource;
            }
        }
    }

    /// <summary>
    /// Contains methods that makes it a little easier to work with Xml data.
    /// </summary>
    public static class XmlEncoders
    {
        /// <summary>
        /// Converts a string into xml using the XmlEncoder.
        /// </summary>
        /// <param name="data">normal string</param>
        /// <returns>xml string</returns>
        public static string XmlEncodeValue(string data)
        {
            // The throwaway element is used only so XmlDocument does the escaping: InnerText set
            // to "a<b" reads back through InnerXml as "a&lt;b".
            XmlDocument hxml = new XmlDocument();
            XmlElement tse = hxml.CreateElement("Data");
            tse.InnerText = data;
            return tse.InnerXml;
        }

        /// <summary>
        /// Converts an xml string into a normal string.
        /// </summary>
        /// <param name="data">xml string</param>
        /// <returns>normal string</returns>
        public static string XmlDecodeValue(string data)
        {
            XmlDocument hxml = new XmlDocument();
            XmlElement tse = hxml.CreateElement("Data");
            // The input must be well-formed XML content; any markup in it is parsed, and only its
            // text survives.
            tse.InnerXml = data;
            return tse.InnerText;
        }
    }
}
