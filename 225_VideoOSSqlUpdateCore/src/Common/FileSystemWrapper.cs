/*
 * Wraps the Directory, File and Path calls behind IFileSystemWrapper so callers can be given a
 * substitute. Each method logs any exception the call throws, except OutOfMemoryException, and
 * returns a fallback instead of throwing. The fallbacks are false, an empty array, an empty
 * sequence or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.SqlUpdate.Core.Logger;

namespace VideoOS.SqlUpdate.Core.Common
{
    public class FileSystemWrapper : IFileSystemWrapper
    {
        /// <summary>
        /// Receives the exceptions that each wrapper method swallows.
        /// </summary>
        private readonly ILogger _logger;

        public FileSystemWrapper(ILogger logger)
        {
            _logger = logger;
        }

        public bool DirectoryExists(string path)
        {
            try
            {
                return Directory.Exists(path);
            }
            catch (Exception e) when (e.GetType() != typeof(OutOfMemoryException))
            {
                // A missing or unreachable directory and a failure to check it both end up as
                // false, so the caller cannot tell them apart.
                _logger.LogError(e);
            }

            return false;
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            try
            {
                return Directory.GetFiles(path, searchPattern, searchOption);
            }
            catch (Exception e) when (e.GetType() != typeof(OutOfMemoryException))
            {
                _logger.LogError(e);
            }

            // An empty array lets callers iterate without a null check after a failed lookup.
            return new string[] { };
        }

        public IEnumerable<string> ReadLines(string path)
        {
            try
            {
                return File.ReadLines(path);
            }
            catch (Exception e) when (e.GetType() != typeof(OutOfMemoryException))
            {
                _logger.LogError(e);
            }

            // The catch only covers exceptions raised when ReadLines is called, since the lines
            // themselves are read later as the caller enumerates.
            return new string[] { };
        }

        public string GetFileName(string path)
        {
            try
            {
                return Path.GetFileName(path);
            }
            catch (Exception e) when (e.GetType() != typeof(OutOfMemoryException))
            {
                _logger.LogError(e);
            }

            // Null here means the path could not be parsed.
            return null;
        }
    }

    public interface IFileSystemWrapper
    {
        bool DirectoryExists(string path);
        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);
        IEnumerable<string> ReadLines(string path);
        string GetFileName(string path);
    }
}
