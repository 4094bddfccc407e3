/*
 * Fetches an XML document with a prepared HttpWebRequest. It reads the whole response body, picks
 * a text encoding from the body's own encoding declaration and parses the text with
 * SafeXmlDocument. Each call is wrapped in ServerTrace before and after calls, and any failure is
 * logged and rethrown.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.Util
{
    internal class HttpUtil
    {
        internal static XmlDocument DoGetImageServerDocument(HttpWebRequest httpWebRequest)
        {
            ServerTrace.BeforeCall("HttpUtil", "DoGetImageServerDocument", httpWebRequest.RequestUri.ToString());
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // ContentLength of -1 (chunked or not sent) means the body is read until
                        // the stream ends.
                        byte[] buf = response.ContentLength >= 0 ? new byte[response.ContentLength] : null;
                        // totalByte counts the bytes already placed in buf.
                        int totalByte = 0;
                        using (Stream stream = response.GetResponseStream())
                        {
                            if (buf == null)
                            {
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    // When the length is unknown, the whole stream is copied at
                                    // once, and setting totalByte to buf.Length makes the read
                                    // loop below do nothing.
                                    stream.CopyTo(ms);
                                    buf = ms.ToArray();
                                }
                                totalByte = buf.Length;
                            }
                            // If the stream ends early, Read returns 0 and the read fails.
                            while (totalByte != buf.Length)
                            {
                                // Read may return fewer bytes than requested, so the loop keeps
                                // filling from the current offset until buf is full.
                                int read = stream.Read(buf, totalByte, buf.Length - totalByte);
                                if (read == 0)
                                    throw new IOException("Response ended before the declared content length.");
                                totalByte += read;
                            }
                        }
                        // ASCII is used here only to find the declaration. Adding 10 skips the 8
                        // letters of "encoding" plus '=' and the opening quote, so for
                        // encoding="utf-8" the index lands on 'u' and the substring is utf-8. When
                        // "encoding" is not found, -1 + 10 = 9 fails the check below.
                        string stringXML = Encoding.ASCII.GetString(buf);
                        string encodingString = "";
                        int index = stringXML.IndexOf("encoding") + 10;
                        if (index >= 10)
                        {
                            int end = stringXML.IndexOf("\"", index);
                            if (end > index)
                                encodingString = stringXML.Substring(index, end - index);
                        }
                        Encoding e;
                        try
                        {
                            // An empty or unknown name makes GetEncoding throw, and UTF-8 is used
                            // instead.
                            e = Encoding.GetEncoding(encodingString);
                        }
                        catch (Exception)
                        {
                            e = Encoding.UTF8;
                        }
                        return SafeXmlDocument.LoadXml(e.GetString(buf));
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "DoGetImageServerDocument", e.Message);
                // Rethrowing with a bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                ServerTrace.AfterCall("HttpUtil", "DoGetImageServerDocument", httpWebRequest.RequestUri.ToString());
            }
            // This is reached only when the status code is not OK.
            return null;
        }
    }
}
