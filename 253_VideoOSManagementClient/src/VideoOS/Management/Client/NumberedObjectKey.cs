/*
 * Identifies an object by its integer position, with -1 as the marker for no position.
 */
using System.Globalization;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    internal class NumberedObjectKey : ObjectKeyBase
    {
        internal int Position { get; set; }
        internal override bool IsNull
        {
            get
            {
                // Only -1 counts as null; position 0 and other negative values are treated as real
                // keys.
                return (Position == -1);
            }
        }

        internal NumberedObjectKey(int position)
        {
            Position = position;
        }

        public override ObjectKeyBase Clone()
        {
            return new NumberedObjectKey(Position);
        }

        internal override string GetExceptionName()
        {
            // Invariant culture keeps the text the same across locales; for example, 12 gives "12"
            // and -1 gives "-1".
            return Position.ToString(CultureInfo.InvariantCulture);
        }

        internal override GenericObjectKey ToGenericObjectKey()
        {
            GenericObjectKey key = base.ToGenericObjectKey();
            key.Position = Position;
            return key;
        }
    }
}
