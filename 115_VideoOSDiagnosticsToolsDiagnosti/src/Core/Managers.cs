// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Controls;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.Tests;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// This manager and the grid managers below only hand their rows on to
    /// ControlHelper.FillDataGrid; they keep no state of their own.
    /// </summary>
    public static class ProductManager
    {
        public static List<ListBoxItem> CreateListBoxItemListFromProducts(IEnumerable<Product> products)
        {
            // One list box item per product, its text taken from Product.ToString, e.g. ".NET
            // Framework 4.0.30319.42000".
            return products.Select(p => new ListBoxItem { Content = p.ToString() }).ToList();
        }

        public static void CreateProductDataGrid(DataGrid dataGrid, InformationRows rows) { ControlHelper.FillDataGrid(dataGrid, rows); }
    }

    public static class PatchManager
    {
        public static void CreatePatchDataGrid(DataGrid dataGrid, InformationRows rows) { ControlHelper.FillDataGrid(dataGrid, rows); }
    }

    public static class ServiceManager
    {
        public static void CreateServiceDataGrid(DataGrid dataGrid, InformationRows rows) { ControlHelper.FillDataGrid(dataGrid, rows); }
    }

    public static class ApplicationPoolManager
    {
        public static void CreateAppPoolDataGrid(DataGrid dataGrid, InformationRows rows) { ControlHelper.FillDataGrid(dataGrid, rows); }
    }

    public static class PortManager
    {
        public static void CreatePortDataGrid(DataGrid dataGrid, InformationRows rows) { ControlHelper.FillDataGrid(dataGrid, rows); }
    }

    public static class SecurityProductsManager
    {
        public static void CreateSecurityProductDataGrid(DataGrid dataGrid, InformationRows rows) { ControlHelper.FillDataGrid(dataGrid, rows); }
    }

    public static class FirewallManager
    {
        public static void CreatePortDataGrid(DataGrid dataGrid, InformationRows rows) { ControlHelper.FillDataGrid(dataGrid, rows); }
    }

    public static class DriverManager
    {
        /// <summary>Fills the driver grid; on an XPE product key the version column is left out.</summary>
        public static void CreateDriverDataGrid(DataGrid dataGrid, InformationRows rows, bool isXpe)
        {
            // On XPE every row is copied without its Version key, e.g. {Name: x, Version: 1.2}
            // becomes {Name: x}; the rows passed in are not changed.
            ControlHelper.FillDataGrid(dataGrid, isXpe ? rows.Select(r => r.Where(p => p.Key != "Version").ToDictionary(p => p.Key, p => p.Value)) : rows);
        }
    }

    public static class ValueManager
    {
        public static string SecureStringToString(SecureString value)
        {
            // A null value gives an empty string rather than an exception.
            if (value == null) return string.Empty;
            IntPtr pointer = IntPtr.Zero;
            try
            {
                // The secure content is copied into an unmanaged Unicode buffer, from which a
                // managed string is built.
                pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                // Runs whether or not reading succeeded, zeroing the unmanaged copy before it is
                // freed.
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }

    /// <summary>Files and folders of a collection.</summary>
    public class IOManager
    {
        public static IOManager Instance { get; } = new IOManager();

        /// <summary>The folder the collected pieces are gathered in before they are zipped.</summary>
        public string TempFolder { get; } = Path.Combine(Path.GetTempPath(), "DiagnosticsToolCollection");

        /// <summary>File extensions that the collection picks up besides the defaults.</summary>
        public List<string> Extensions { get; } = new List<string>();

        public void OpenFolderWithSelectedFile(string path)
        {
            // /select opens Explorer on the containing folder with the file highlighted; the
            // quotes keep a path with spaces as one argument.
            Process.Start("explorer.exe", string.Format("/select,\"{0}\"", path));
        }

        public void CleanUncompleteFile(string path)
        {
            // Does nothing when the file is absent, so it can be called after a run that never
            // created the file.
            if (File.Exists(path)) File.Delete(path);
        }

        public void CleanTempFolder()
        {
            // Deletes the whole gathering folder recursively, and does nothing when it is absent.
            if (Directory.Exists(TempFolder)) Directory.Delete(TempFolder, true);
        }

        public void ResetExtensions()
        {
            Extensions.Clear();
        }

        public bool ContainsInvalidFileNameCharacters(string text, out List<char> invalidChars)
        {
            // Null is treated as empty and gives false; Distinct reports each bad character once,
            // e.g. "a:b?:" gives ':' and '?'.
            invalidChars = (text ?? string.Empty).Where(c => Path.GetInvalidFileNameChars().Contains(c)).Distinct().ToList();
            return invalidChars.Count > 0;
        }

        public bool ContainsInvalidPathCharacters(string text, out List<char> invalidChars)
        {
            // The invalid path characters are a smaller set than the file-name ones, so separators
            // such as '\' pass here although they fail the file-name check.
            invalidChars = (text ?? string.Empty).Where(c => Path.GetInvalidPathChars().Contains(c)).Distinct().ToList();
            return invalidChars.Count > 0;
        }
    }

    /// <summary>The additional files the user adds to a collection.</summary>
    public class FileManager
    {
        public static FileManager Instance { get; } = new FileManager();

        public System.Collections.ObjectModel.ObservableCollection<FileInfo> Files { get; } = new System.Collections.ObjectModel.ObservableCollection<FileInfo>();

        public void AddFile(FileInfo file)
        {
            // Duplicates are judged by FullName with ordinal string comparison, so the same path
            // in different letter case counts as a different file.
            if (!Files.Any(f => f.FullName == file.FullName)) Files.Add(file);
        }

        public void RemoveFiles(IEnumerable<FileInfo> files)
        {
            // Copies the input first, so Files itself can be passed in; removal matches the same
            // FileInfo instances, not equal paths.
            foreach (var file in files.ToList()) Files.Remove(file);
        }

        public void Reset() { Files.Clear(); }
    }
}
