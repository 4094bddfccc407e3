/*
 * Records one interop call as an XML trace entry. The constructor stamps the start time and keeps
 * a callback that writes the parameters. A later WriteTraceLog call adds the end time, duration,
 * stack trace and a result section, then hands the text to the InteropLogger. Nothing is written
 * unless call tracing is enabled in the registry at the moment WriteTraceLog runs.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;

namespace VideoOS.IO.Drivers
{
	internal class InteropFunctionLogger
	{
		public string FunctionName { get; }
		public InteropLogger Logger { get; }
		public Action<XmlWriter> ParametersWriteAction { get; }
		public DateTimeOffset StartTime { get; }

		public InteropFunctionLogger(string functionName, InteropLogger logger, Action<XmlWriter> parametersWriteAction)
		{
			// The start is fixed at construction, so create this object right before the interop
			// call and call WriteTraceLog right after it.
			StartTime = DateTimeOffset.Now;

			FunctionName = functionName;
			Logger = logger;
			ParametersWriteAction = parametersWriteAction;
		}

		public void WriteTraceLog()
		{
			// The writer does nothing, so the result element is written with no content.
			WriteTraceLog(xw => { });
		}

		public void WriteTraceLog(Exception ex)
		{
			WriteTraceLog(xw =>
			{
				xw.WriteStartElement("exception");
				xw.WriteElementString("type", ex.GetType().ToString());
				xw.WriteElementString("message", ex.Message);

				xw.WriteStartElement("details");
				xw.WriteCData(ex.ToString());
				xw.WriteEndElement();

				xw.WriteEndElement();
			});
		}

		public void WriteTraceLog(Action<XmlWriter> resultWriteAction)
		{
			if (InteropLogger.IsCallTracingEnabled())
			{
				try
				{
					var endTime = DateTimeOffset.Now;
					// Skips one frame, the frame of this method, so the trace starts at its
					// caller.
					var stackTrace = new StackTrace(1);

					using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
					{
						using (var writer = new XmlTextWriter(stringWriter))
						{
							writer.WriteStartElement("call");
							writer.WriteAttributeString("function", FunctionName);
							writer.WriteAttributeString("thread", Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture));
							writer.WriteAttributeString("startTime", StartTime.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
							writer.WriteAttributeString("endTime", endTime.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
							// Duration in whole milliseconds: for example, a start of 10:00:00.100
							// and an end of 10:00:00.3504 give 250.4, which is written as 250.
							writer.WriteAttributeString("duration", Math.Round(endTime.Subtract(StartTime).TotalMilliseconds, 0).ToString(CultureInfo.InvariantCulture));

							writer.WriteStartElement("stackTrace");
							writer.WriteCData(stackTrace.ToString());
							writer.WriteEndElement();

							writer.WriteStartElement("parameters");
							// The parameters callback runs only here, so it is never called when
							// tracing is off.
							ParametersWriteAction(writer);
							writer.WriteEndElement();

							writer.WriteStartElement("result");
							resultWriteAction(writer);
							writer.WriteEndElement();

							writer.WriteEndElement();
							writer.Close();

							string text = stringWriter.ToString();
							Logger.LogXmlNode(text);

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
	}
}
