using System;
using System.IO;
using System.Reflection;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Scans an assembly for valid class types.
    /// </summary>
    public sealed class DllScanner
    {
        /// <summary>
        /// Callback delegate.
        /// </summary>
        /// <param name="type"></param>
        public delegate void ClassTypeCallback(Type type);

        /// <summary>
        /// Scan an assembly.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="classTypeCallback"></param>
        public static void Scan(Assembly assembly, ClassTypeCallback classTypeCallback)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");

            if (classTypeCallback == null)
                throw new ArgumentNullException("classTypeCallback");

            // GetTypes throws ReflectionTypeLoadException if any type cannot load, so one bad type
            // skips the whole assembly in the folder scan.
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {
                // Only classes are reported, including abstract, nested and non-public ones;
                // filtering is left to the callback.
                if (type.IsClass)
                {
                    classTypeCallback(type);
                }
            }
        }

        /// <summary>
        /// Scan a path for assemblies.
        /// <remarks>
        /// All dll files are loaded and scanned for classes.
        /// </remarks>
        /// </summary>
        /// <param name="path"></param>
        /// <param name="classTypeCallback"></param>
        public static void Scan(string path, ClassTypeCallback classTypeCallback)
        {
            if (!Directory.Exists(path))
                return;

            //scan files
            string[] files = Directory.GetFiles(path, "*.dll");
            foreach (string fileName in files)
            {
                try
                {
                    //validate file
                    if (fileName.Length < 5)
                        continue;
                    string extension = Path.GetExtension(fileName).ToUpperInvariant();
                    if (extension != ".DLL" && extension != ".EXE")
                        continue;


                    // LoadFrom locks the file and keeps the assembly in the AppDomain until it
                    // unloads; a file already loaded from the same path is reused.
                    Assembly assembly = Assembly.LoadFrom(fileName);
                    Scan(assembly, classTypeCallback);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                catch (OutOfMemoryException)
                {
                    // Out of memory is rethrown; every other failure, including exceptions thrown
                    // by the callback, silently skips that file.
                    throw;
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }
    }
}
