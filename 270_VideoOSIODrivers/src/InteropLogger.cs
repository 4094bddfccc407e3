/*
 * Appends XML trace entries to a named file under a trace directory, switched by values under the
 * DeviceDrivers registry key. IsCallTracingEnabled and GetTraceDirectory read the registry on
 * every call rather than caching, so a changed value takes effect for the next entry. Each message
 * writer builds one XML element in memory and passes it to LogXmlNode, which keeps the whole file
 * as a single root element. Failures other than OutOfMemoryException are swallowed, so tracing
 * errors do not reach the caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;

using Microsoft.Win32;

namespace VideoOS.IO.Drivers
{
	internal class InteropLogger
	{
		internal static bool IsCallTracingEnabled()
		{
			try
			{
				// Registry.GetValue returns null when the key itself is missing and the default 0
				// when only the value is missing. A non-integer value makes the cast throw, and
				// the catch below turns that into false.
				var regValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\DeviceDrivers", "TraceInteropCalls", 0);
				if (regValue != null)
				{
					return ((int)regValue != 0);
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				// Ignore other exceptions
			}

			return false;
		}

		internal static string GetTraceDirectory()
		{
			try
			{
				// The as-cast yields null for a non-string value, so both that and an empty string
				// fall back to CommonApplicationData\InteropTrace.
				var regValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\DeviceDrivers", "TraceInteropDirectory", string.Empty) as string;
				if (!string.IsNullOrEmpty(regValue))
				{
					return regValue;
				}

				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "InteropTrace");
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				// Ignore other exceptions
			}

			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "InteropTrace");
		}

		public string Filename { get; }

		private readonly object sync = new object();

		public InteropLogger(string filename)
		{
			Filename = filename;
		}

		internal void WriteSimpleTraceMessage(string message)
		{
			WriteSimpleTraceMessage(message, null);
		}

		internal void WriteSimpleTraceMessage(string message, string details)
		{
			if (IsCallTracingEnabled())
			{
				var startTime = DateTimeOffset.Now;

				try
				{
					// Skips this method's own frame; WritePropertyAccess below keeps its own
					// frame.
					var stackTrace = new System.Diagnostics.StackTrace(1);

					using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
					{
						using (var writer = new XmlTextWriter(stringWriter))
						{
							writer.WriteStartElement("message");
							writer.WriteAttributeString("thread", Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture));
							writer.WriteAttributeString("time", startTime.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
							writer.WriteAttributeString("value", message);

							writer.WriteStartElement("stackTrace");
							writer.WriteCData(stackTrace.ToString());
							writer.WriteEndElement();

							// The details element is omitted for null or empty details, which is
							// always the case for the one-argument overload.
							if (!string.IsNullOrEmpty(details))
							{
								writer.WriteStartElement("details");
								writer.WriteCData(details);
								writer.WriteEndElement();
							}

							writer.WriteEndElement();
							writer.Close();

							string text = stringWriter.ToString();
							LogXmlNode(text);

							writer.Close();
						}
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch
				{
					// Ignore other exceptions
				}
			}
		}

		internal void WritePropertyAccess(string propertyName, string propertyValue)
		{
			if (IsCallTracingEnabled())
			{
				var startTime = DateTimeOffset.Now;

				try
				{
					var stackTrace = new System.Diagnostics.StackTrace();

					using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
					{
						using (var writer = new XmlTextWriter(stringWriter))
						{
							writer.WriteStartElement("access");
							writer.WriteAttributeString("property", propertyName);
							writer.WriteAttributeString("thread", Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture));
							writer.WriteAttributeString("time", startTime.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
							writer.WriteAttributeString("value", propertyValue);

							writer.WriteStartElement("stackTrace");
							writer.WriteCData(stackTrace.ToString());
							writer.WriteEndElement();

							writer.WriteEndElement();
							writer.Close();

							string text = stringWriter.ToString();
							LogXmlNode(text);

							writer.Close();
						}
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch
				{
					// Ignore other exceptions
				}
			}
		}

		internal void LogXmlNode(string xmlText)
		{
			try
			{
				// The directory is resolved and created on every call, so a changed registry path
				// applies to the next entry.
				var traceDirectory = GetTraceDirectory();
				if (!Directory.Exists(traceDirectory))
				{
					Directory.CreateDirectory(traceDirectory);
				}
				var traceFilename = Path.Combine(traceDirectory, Filename);

				// The lock belongs to this instance, so it orders the appends from threads that
				// share this logger.
				lock (sync)
				{
					using (var stream = new FileStream(traceFilename, FileMode.OpenOrCreate, FileAccess.Write))
					{
						if (stream.Length > 0)
						{
							// Steps back 7 bytes, the length of the closing root tag (4 + 3),
							// which UTF-8 also writes as 7 bytes. The new entry overwrites the
							// closing tag, and the tag is written again after it, so the file
							// stays one root element after each append.
							stream.Seek(-(("root".Length + 3)), SeekOrigin.End);

							using (var writer = new StreamWriter(stream))
							{
								writer.WriteLine(xmlText);
								writer.Write("</root>");
								writer.Close();
							}
						}
						else
						{
							// For a new or empty file, the opening root tag is written first.
							using (var writer = new StreamWriter(stream))
							{
								writer.WriteLine("<root>");
								writer.WriteLine(xmlText);
								writer.Write("</root>");
								writer.Close();
							}
						}
					}
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				// Ignore other exceptions
			}
		}
	}
}
