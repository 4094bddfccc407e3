/*
 * Cuts a base path prefix off a full path to leave the relative rest; callers must pass a full
 * path that starts with the base, since only lengths are used. Example: base "C:\App" is 6
 * characters plus 1 for the separator, so "C:\App\x.dll" gives "x.dll", and base "C:\App\" gives
 * the same; identical paths give an empty string.
 */
using System;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    class PathHelper
    {
        internal string GetRelativePath(string basePath, string fullPath)
        {
            if (basePath == fullPath)
            {
                return "";
            }
            int lengthToRemove = GetLength(basePath);
            string relativePath = fullPath.Substring(lengthToRemove);
            return relativePath;
        }

        private int GetLength(string basePath)
        {
            int basePlus = basePath.Length;
            if(basePath.EndsWith("\\"))
            {
                basePlus = basePath.Length;
            } else
            {
                basePlus = basePath.Length + 1;
            }
            return basePlus;
        }
    }
}
