using NSpring.Logging;

namespace VideoOS.Diagnostics.Logging.Loggers
{
	/// <summary>
	/// This logger can contain one or more loggers all at the same time
	/// </summary>
	internal class CompositeLogger
		: LoggerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="loggerInstance">The base logger</param>
		internal CompositeLogger(NSpring.Logging.Loggers.CompositeLogger loggerInstance)
			: base(loggerInstance)
		{ }

		/// <summary>
		/// Add a child logger to the collection 
		/// </summary>
		/// <param name="childLogger">The logger to add</param>
		public void AddChild(NSpring.Logging.Logger childLogger)
		{
			// The cast to the NSpring CompositeLogger relies on the constructor, which only
			// accepts that type.
			((NSpring.Logging.Loggers.CompositeLogger)this._logger).AddChild(childLogger);
		}
	}
}
