/*
 * A single shared logger that writes each entry into one reused buffer as "content, origin :
 * text", clearing the buffer at the start of every call.
 */
using System.Text;

namespace VideoOS.Mobile.Portable.Log
{
	internal class DefaultLogger : ILog
	{
		public static readonly DefaultLogger Instance = new DefaultLogger();

		private readonly StringBuilder _builder = new StringBuilder();

		private DefaultLogger(){}

		public void Log(LogContent content, string origin, string text, object dump = null)
		{
			_builder.Clear();
			_builder.Append(content).Append(", ").Append(origin).Append(" : ").Append(text);
		}

	}
}
