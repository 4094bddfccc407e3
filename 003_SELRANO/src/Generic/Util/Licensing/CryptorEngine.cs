using System;
using System.Security.Cryptography;
using System.Text;

namespace SELRANO.Generic.Util.Licensing
{
  /// <summary>
  /// Encrypts and decrypts the license information that SmartLic stores on the server: Triple DES
  /// under the MD5 hash of the key, as Base64 text.
  /// </summary>
  internal static class CryptorEngine
  {
    public static string Encrypt(string toEncrypt, string key)
    {
      byte[] data = Encoding.UTF8.GetBytes(toEncrypt);
      using (TripleDES tripleDes = Create(key))
      using (ICryptoTransform transform = tripleDes.CreateEncryptor())
      {
        return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
      }
    }

    public static string Decrypt(string cipherString, string key)
    {
      byte[] data = Convert.FromBase64String(cipherString);
      using (TripleDES tripleDes = Create(key))
      using (ICryptoTransform transform = tripleDes.CreateDecryptor())
      {
        return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
      }
    }

    private static TripleDES Create(string key)
    {
      TripleDES tripleDes = TripleDES.Create();
      using (MD5 md5 = MD5.Create())
      {
        tripleDes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
      }
      tripleDes.Mode = CipherMode.ECB;
      tripleDes.Padding = PaddingMode.PKCS7;
      return tripleDes;
    }
  }
}
