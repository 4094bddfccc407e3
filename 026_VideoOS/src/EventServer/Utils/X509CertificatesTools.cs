using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.EventServer.Utils
{
	/// <summary>
	/// This class is used to read restore certificates used for cross communication from embeded resources
	/// and return them back as certificates.
	/// </summary>
	internal static class X509CertificatesTools
	{
		/// <summary>
		/// Cache keyed by resource name; all access goes through the lock in ReadCertificate.
		/// </summary>
		static Dictionary<string, X509Certificate2> _certificates = new Dictionary<string, X509Certificate2>();

		/// <summary>
		/// Read a certificate from embedded resource file.
		/// </summary>
		/// <param name="location">Full name of the embedded resource.</param>
		/// <returns>X509Certificate2 object with the certificate. Note: Private key if any is included.</returns>
		/// <remarks>
		/// Repeated requests for the same location will return the same object (or one that has the same thumbprint as the one returned earlier).
		/// </remarks>
		private static X509Certificate2 ReadCertificate(string location)
		{
			// The lock covers the whole read, so concurrent first calls for one location create
			// just one certificate.
			lock(_certificates)
			{
				X509Certificate2 crt;
				if(_certificates.TryGetValue(location, out crt))
				{
					return crt;
				}
				using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(location))
				{
                    // Reads the whole resource at once; a missing resource name gives a null
                    // stream here.
                    int bytesToRead = (int)stream.Length;
                    byte[] fileContent = new byte[bytesToRead];
                    new BufferedStream(stream).Read(fileContent, 0, bytesToRead);
                    // A unique file name per load keeps parallel processes from overwriting each
                    // other's file.
                    string tempCertFile = Path.Combine(Path.Combine(Util.Resources.OemResources.DataDirectory, "temp"), "temp_evs_cert_" + Guid.NewGuid().ToString());
                    try
                    {
                        File.WriteAllBytes(tempCertFile, fileContent);
                        // Loading from a file is tried first; an IOException falls back to loading
                        // from the byte array.
                        crt = new X509Certificate2(tempCertFile, string.Empty, X509KeyStorageFlags.UserKeySet);
                    }
                    catch (IOException)
                    {
                        // Use "in memory" certificate databases in this case.
                        crt = new X509Certificate2(fileContent, string.Empty, X509KeyStorageFlags.UserKeySet);
                    }
                    finally
                    {
                        // The temporary file is always removed; a failed delete is ignored.
                        try
                        {
                            File.Delete(tempCertFile);
                        }
                        catch (IOException)
                        {
                            // File is either can not be deleted right away by the underlying X509Certificate2 MS .net Framework class or is already deleted.
                        }
                    }
                }

				// Only reached on a cache miss, so the key is never a duplicate.
				_certificates.Add(location, crt);
				return crt;
			}
		}

		/// <summary>
		/// Get private certificate used when opening a connection to another EventServer.
		/// </summary>
		internal static X509Certificate2 IntercommunicationPrivateClientCertificate
		{
			get
			{
				// The resource name is prefixed with this assembly's name, so renaming the
				// assembly changes every name.
				return ReadCertificate(string.Format(CultureInfo.InvariantCulture, "{0}.WebService.InterCommunication.CalbeviaCentralClientSide.private.pfx", Assembly.GetExecutingAssembly().GetName().Name));
			}
		}

		/// <summary>
		/// Get public certificate used when opening a connection to another EventServer.
		/// </summary>
		internal static X509Certificate2 IntercommunicationPublicClientCertificate
		{
			get
			{
				return ReadCertificate(string.Format(CultureInfo.InvariantCulture, "{0}.WebService.InterCommunication.CalbeviaCentralClientSide.public.cer", Assembly.GetExecutingAssembly().GetName().Name));
			}
		}

		/// <summary>
		/// Get private certificate used when opening a connection to an EventServer.
		/// </summary>
		internal static X509Certificate2 IntercommunicationPrivateServerCertificate
		{
			get
			{
				return ReadCertificate(string.Format(CultureInfo.InvariantCulture, "{0}.WebService.InterCommunication.CalbeviaCentralServerSide.private.pfx", Assembly.GetExecutingAssembly().GetName().Name));
			}
		}

		/// <summary>
		/// Get public certificate used when opening a connection to an EventServer.
		/// </summary>
		internal static X509Certificate2 IntercommunicationPublicServerCertificate
		{
			get
			{
				return ReadCertificate(string.Format(CultureInfo.InvariantCulture, "{0}.WebService.InterCommunication.CalbeviaCentralServerSide.public.cer", Assembly.GetExecutingAssembly().GetName().Name));
			}
		}
	}
}
