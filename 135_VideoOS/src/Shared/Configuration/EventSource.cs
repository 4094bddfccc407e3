using System;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Describes an event source as defined by EventTypeDefinition.xsd
	/// </summary>
    public class EventSource
	{
		/// <summary>
		/// What filters the event source supports.
		/// </summary>
        [Flags]
        public enum Filters
        {
			/// <summary>
			/// Undefined
			/// </summary>
            None = 0,
			/// <summary>
			/// True if player has Ptz
			/// </summary>
			Ptz = 1,
        }

        private string type;
        /// <summary>
        /// A combination of Filters values. None must stay 0 and the lowest value, because
        /// SaveAsXml skips the first enum value. New values must be distinct powers of two so
        /// parsed names can be OR-ed. The names are stored in XML, so renaming one stops saved
        /// definitions from loading.
        /// </summary>
        private Filters filter;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">Source type</param>
		/// <param name="filter">Filters supported</param>
        public EventSource(string type, Filters filter)
        {
            this.type = type;
            this.filter = filter;
        }

		/// <summary>
		/// Type
		/// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

		/// <summary>
		/// Filter
		/// </summary>
        public Filters Filter
        {
            get { return filter; }
            set { filter = value; }
        }

    }
}
