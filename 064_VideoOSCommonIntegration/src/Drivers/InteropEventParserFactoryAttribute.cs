/*
 * Marks an event parser factory class, with schema IDs from the base and two flags set as named
 * arguments in the attribute usage, for example ParseTcp = true. AllowMultiple lets one class
 * carry several instances, each with its own flags.
 */
using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IEventParserFactory implemenation. 
	/// If the parserFactory will not be then use empty constructor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropEventParserFactoryAttribute : InteropAttribute
	{
		/// <summary>
		/// Both default to false, so a source kind is enabled only when set explicitly where the
		/// attribute is applied.
		/// </summary>
		private bool parseTcp;
		private bool parseSmtp;

		/// <summary>
		/// Parse TCP sources
		/// </summary>
		public bool ParseTcp
		{
			get { return parseTcp; }
			set { parseTcp = value; }
		}

		/// <summary>
		/// Parser SMTP sources
		/// </summary>
		public bool ParseSmtp
		{
			get { return parseSmtp; }
			set { parseSmtp = value; }
		}

		/// <summary>
		/// Empty constructor for InteropEventParserFactoryAttribute
		/// </summary>
		public InteropEventParserFactoryAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropEventParserFactoryAttribute
		/// </summary>
		public InteropEventParserFactoryAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropEventParserFactoryAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropEventParserFactoryAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
