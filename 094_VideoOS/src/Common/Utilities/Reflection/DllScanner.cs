/*
 * Finds every class type in an assembly, or in every DLL in one folder, and hands each type to a
 * callback. The folder overload loads each DLL and passes it to the assembly overload. The folder
 * overload skips files that fail to load or scan, so one bad file does not stop the rest.
 */
using System;
using System.IO;
using System.Reflection;

namespace VideoOS.Common.Utilities.Reflection
{
    public sealed class DllScanner
    {
        public static void Scan(Assembly assembly, ClassTypeCallback classTypeCallback)
        {
            // GetTypes returns every type the assembly defines, including non-public and nested
            // ones; IsClass then drops interfaces, structs and enums.
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {
                if (type.IsClass)
                    classTypeCallback(type);
            }
        }

        public static void Scan(string path, ClassTypeCallback classTypeCallback)
        {
            if (!Directory.Exists(path))
                return;

            // Only the top level of the folder is searched.
            string[] dllFilePaths = Directory.GetFiles(path, "*.dll");
            foreach (string dllFilePath in dllFilePaths)
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(dllFilePath);
                    // Exceptions thrown by the callback also land in the catch blocks below, so
                    // they end the scan of that assembly but not the loop.
                    Scan(assembly, classTypeCallback);
                }
                catch (BadImageFormatException)
                {
                    // An incorrect format needs to be silently skipped, because this happens
                    // when files with ImageServers are loaded into the Administrator 
                    // (or other non plug-in environments), but we do not want to break the loop
                    // because of this, but simply skip these
                }
                catch (OutOfMemoryException)
                {
                    // do not catch really fatal exceptions
                    throw;
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
