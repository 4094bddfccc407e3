/*
 * Builds a message-id filter index from one strict index generator and two asterisk generators
 * that differ only by a boolean flag, paired with a strict matcher and asterisk-end and
 * asterisk-start matchers.
 */
using VideoOS.Platform.Messaging.Internal.Index;

namespace VideoOS.Platform.Messaging.Internal
{
    internal class FilterIndexFactory
    {
        public static IFilterIndex Create()
        {
            // This single StrictMatcher instance is used directly and is also passed to both
            // asterisk matchers.
            var strictMatcher = new StrictMatcher();
            return new MessageIdFilterIndex(
                new IIndexGenerator[]
                {
                    new StrictMessageIndexGenerator(),
                    new AsterixMessageIndexGenerator(false),
                    new AsterixMessageIndexGenerator(true),
                },
                new IMatcher[]
                {
                    strictMatcher,
                    new AsterixEndMatcher(strictMatcher),
                    new AsterixStartMatcher(strictMatcher),
                });
        }
    }
}
