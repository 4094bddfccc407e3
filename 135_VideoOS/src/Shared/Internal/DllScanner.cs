using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace VideoOS.Shared.Internal
{
	/// <summary>
	/// Helper class for loading and finding classes in DLLs
	/// </summary>
    public sealed class DllScanner
    {
        /// <summary>
        /// Called for every class found (being visible and defines a class)
        /// </summary>
        /// <param name="type">The type</param>
        public delegate void ClassTypeCallback(Type type);

        /// <summary>
        /// Scans an assembly for classes
        /// </summary>
        /// <param name="assembly">Assembly to scan</param>
        /// <param name="classTypeCallback">Called for every class in the assembly</param>
        public static void Scan(Assembly assembly, ClassTypeCallback classTypeCallback)
        {
            Type[] list;
            // GetTypes returns non-public and nested types too, and delegates count as classes. If
            // any type fails to load it throws ReflectionTypeLoadException, and no callback runs
            // for that assembly.
            list = assembly.GetTypes();
            foreach (Type t in list)
            {
                if (t.IsClass)
                {
                    classTypeCallback(t);
                }
            }
        }

        /// <summary>
        /// Scans all DLL:s in a folder for classes
        /// </summary>
        /// <param name="path">Path to DLLs</param>
        /// <param name="classTypeCallback">Called for every class found</param>
        public static void Scan(string path, ClassTypeCallback classTypeCallback)
        {
            // A missing folder is not an error, and nothing is scanned.
            if (!Directory.Exists(path))
                return;
            string[] files = Directory.GetFiles(path, "*.dll");
            foreach (string f in files)
            {
				// Any failure skips the rest of that file and scanning goes on with the next. This
				// includes an exception thrown by the callback. Non-.NET DLLs raise
				// BadImageFormatException.
				try
				{
					// exclude .dll.bak and similar
					if (f.Length >= 5)
					{
						// The extension is checked again because a "*.dll" search can also return
						// files whose extension only begins with "dll".
						string ext = Path.GetExtension(f).ToUpper(CultureInfo.InvariantCulture);
						if (ext == ".DLL" || ext == ".EXE")
						{
							// LoadFrom keeps the assembly loaded for the life of the application
							// domain.
							Assembly a = Assembly.LoadFrom(f);
							Scan(a, classTypeCallback);
						}
					}
				}
				catch (BadImageFormatException)
				{
					// Ignore
				}
				catch (Exception e)
				{
					// If we fail to load this dll, just ignore it
					Trace.WriteLine(e.Message);
				}
            }
        }

    }
}
