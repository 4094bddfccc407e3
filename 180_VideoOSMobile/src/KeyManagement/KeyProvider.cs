/*
 * Holds a 32-byte key stored in a file encrypted with the password from IPasswordManager. The
 * constructor tries to load it from the folder path joined with the key name, and GetOrCreateKey
 * generates and saves one when none was loaded. The static UpdateKey re-encrypts an existing key
 * file from an old password to a new one. All reads go through ReadFully, so a short read is
 * either completed or reported as an error.
 */
using RandomGenerator = VideoOS.Mobile.Windows.Encryption.RandomGenerator;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.KeyManagement
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class KeyProvider : IKeyProvider
    {
        private const int KeySize = 32;
        private readonly string _keyName;
        private readonly IPasswordManager _passwordManager;

        private readonly string _filePath;
        private readonly string _folderPath;
        private byte[] _key;
        private readonly object _lockObject = new object();

        public KeyProvider(IPasswordManager passwordManager, string path, string keyName)
        {
            _keyName = keyName;
            _folderPath = path;
            _filePath = GetKeyPath(path);
            _passwordManager = passwordManager;
            // The key is null when no key file exists yet; a file that exists but cannot be read
            // makes the constructor throw.
            _key = ReadKey(_passwordManager.ReadPassword(), _filePath);
        }

        public byte[] GetKey()
        {
            return _key;
        }

        public byte[] GetOrCreateKey()
        {
            // The lock keeps two callers from both generating and saving a key; the first stores
            // it and later callers return it.
            lock (_lockObject)
            {
                if (_key != null)
                {
                    return _key;
                }

                if (!Directory.Exists(_folderPath))
                {
                    Directory.CreateDirectory(_folderPath);
                }

                var randomGenerator = new RandomGenerator();
                var newKey = new byte[KeySize];
                randomGenerator.GetBytes(newKey);

                //Save key
                SecureFile.WriteBytes(_filePath, FileMode.CreateNew, Encoding.UTF8.GetBytes(_passwordManager.ReadPassword()), newKey);
                // _key is set only after the save above returns, so a failed save leaves the key
                // unset.
                _key = newKey;
            }

            return _key;
        }

        private string GetKeyPath(string path)
        {
            return Path.Combine(path, _keyName);
        }

        private static byte[] ReadKey(string password, string filePath)
        {
            // A blank path or a missing file means there is no key yet, and yields null rather
            // than an error.
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                return null;
            }

            byte[] key;
            try
            {
                key = new byte[KeySize];
                SecureFile.Read(filePath, Encoding.UTF8.GetBytes(password), reader => ReadFully(reader, key));
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, $"Failed to read key for {filePath}");
                Log.Exception(ex);
                // Logged and rethrown, so the constructor fails while TryReadKey turns it into
                // false.
                throw;
            }

            return key;
        }

        /// <summary>
        /// Read calls are repeated until all 32 bytes are filled.
        /// </summary>
        private static void ReadFully(Stream reader, byte[] key)
        {
            var offset = 0;
            // Example: if the stream returns 20 bytes and then 12, offset goes 0, 20, 32 and the
            // loop ends; a read of 0 before 32 bytes throws.
            while (offset < key.Length)
            {
                var read = reader.Read(key, offset, key.Length - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                offset += read;
            }
        }

        public static bool TryReadKey(string password, string keyPath, out byte[] key)
        {
            var result = true;
            // Returns true with a null key when the file does not exist, and false only when
            // reading an existing file fails.
            key = null;
            try
            {
                key = ReadKey(password, keyPath);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public static void UpdateKey(string password, string oldPassword, string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                return;
            }

            byte[] key;
            try
            {
                key = new byte[KeySize];
                SecureFile.Read(filePath, Encoding.UTF8.GetBytes(oldPassword), reader => ReadFully(reader, key));
                // The key is read in full with the old password before the file is rewritten under
                // the new one, so a wrong old password throws before any write.
                SecureFile.WriteBytes(filePath, FileMode.Create, Encoding.UTF8.GetBytes(password), key);
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, $"Failed to update key for {filePath}");
                Log.Exception(ex);
                throw;
            }
        }
    }
}
