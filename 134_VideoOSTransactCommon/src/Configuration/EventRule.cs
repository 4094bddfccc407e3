using System;
using System.Globalization;

namespace VideoOS.Transact.Common.Configuration
{
    /// <summary>
    /// Object holding information for filtering event messages
    /// </summary>
    public class EventRule
    {
        // internal fields
        private const char Separator = '\n';

        /// <summary>
        /// Unique GUID for each rule used to simplify binding to Controls
        /// </summary>
        private readonly Guid _id;

        /// <summary>
        /// Unique GUID for each rule used to simplify binding to Controls
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The name for this filter rule.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// How the Pattern property should be matched against event messages
        /// </summary>
        public MatchType PatternType { get; set; }

        /// <summary>
        /// The search pattern used to determine if an event will be sent to the Event Server
        /// </summary>
        public string Pattern { get; set; }

        /// <summary>
        /// Constructs a new empty <see cref="EventRule"/>.
        /// </summary>
        public EventRule()
        {
            // Each new rule gets a fresh id; only the string constructor restores an existing one.
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructs an <see cref="EventRule"/> object from an serialized string
        /// </summary>
        /// <param name="serializedValue">A string exactly formatted as a<see cref="EventRule"/> object serialized using <see cref="EventRule.Serialize()"/></param>
        /// <exception cref="ArgumentException">Thrown if the serialized string was incorrectly formatted</exception>
        public EventRule(string serializedValue)
        {
            if (string.IsNullOrEmpty(serializedValue))
            {
                throw new ArgumentException("serializedValue cannot be null or empty", "serializedValue");
            }
            // Fields are split on newline, so a Name or Pattern that itself contains a newline
            // yields more than four fields and the string cannot be read back.
            string[] fields = serializedValue.Split(Separator);
            Guid fieldId;
            MatchType matchType;
            // Exactly four fields are required: id, name, match type and pattern, in the order
            // Serialize writes them.
            if (fields.Length != 4 || !Guid.TryParse(fields[0], out fieldId) || !Enum.TryParse(fields[2], out matchType))
            {
                throw new ArgumentException("Incorrect format of serialized EventRule", "serializedValue");
            }
            // The stored id is kept rather than a new one, so a rule read back from storage stays
            // bound to the same controls.
            _id = fieldId;
            Name = fields[1];
            PatternType = matchType;
            Pattern = fields[3];
        }

        /// <summary>
        /// Serializes the event rule in a way that a new object, using the constructor <see cref="EventRule(string)"/>, will give the exact same values.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // Format index 0 is the separator; indices 1 to 4 are id, name, match type and
            // pattern, matching the field order the string constructor expects.
            return string.Format(
                CultureInfo.InvariantCulture,
                "{1}{0}{2}{0}{3}{0}{4}",
                Separator,
                Id,
                Name,
                PatternType,
                Pattern);
        }
    }
}
