using System;
using System.IO;
using System.Reflection;

namespace VideoOS.Utilities.Reflection
{
    /// <summary>
    /// Used to find classes in the DLLs of a folder
    /// </summary>
    public sealed class DllScanner
    {
        /// <summary>
        /// Scan assembly and call callback for each class found
        /// </summary>
        /// <param name="assembly">Assembly to scan</param>
        /// <param name="classTypeCallback">Callback to call for each type found</param>
        public static void Scan(Assembly assembly, ClassTypeCallback classTypeCallback)
        {
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded, so one bad type stops the whole assembly; the folder overload below catches
            // this and skips the file.
            var types = assembly.GetTypes();
            foreach (var t in types)
            {
                // Only classes reach the callback; interfaces, enums and structs are filtered out,
                // but abstract and nested classes still pass.
                if (t.IsClass)
                    classTypeCallback(t);
            }
        }

        /// <summary>
        /// Inspect all DLLs in the specified path, the callback is called for each class type we find there
        /// </summary>
        /// <param name="path">The path to load DLLs from</param>
        /// <param name="classTypeCallback">Callback which is called for each class found</param>
        public static void Scan(string path, ClassTypeCallback classTypeCallback)
        {
            // A missing folder is treated as having no classes rather than as an error.
            if (!Directory.Exists(path))
                return;

            // Only the top folder is searched; subfolders are not scanned.
            var fileEntries = Directory.GetFiles(path, "*.dll");
            foreach (var fileName in fileEntries)
            {
                try
                {
                    // LoadFrom keeps the assembly loaded in the load-from context for the life of
                    // the domain, so a scanned file stays locked and cannot be unloaded.
                    var assembly = Assembly.LoadFrom(fileName);
                    Scan(assembly, classTypeCallback);
                }
                catch (BadImageFormatException)
                {
                    // If this isn't a CLR image, we don't care...
                }
                catch (OutOfMemoryException)
                {
                    // Always rethrow low-level stuff
                    throw;
                }
                catch (Exception)
                {
                    // Simply skip this file, all exceptions are expectable here...
                }
            }
        }
    }
}
