/*
 * Assembles a MessageIdFilterIndex from exact, trailing-asterisk and leading-asterisk index
 * generators. The matchers paired with them are each given the same StrictMatcher instance.
 */
namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    using VideoOS.Event.Server.DRARIVEL.CommunicationService.Index;

    class FilterIndexFactory
    {
        public static IFilterIndex Create()
        {
            var strict = new StrictMatcher();
            // Generator order matters, because the index uses the first generator whose
            // IsAppropriate accepts a filter.
            return new MessageIdFilterIndex(
                new IIndexGenerator[] { 
                    new StrictMessageIndexGenerator(), 
                    new AsterixMessageIndexGenerator(false), 
                    new AsterixMessageIndexGenerator(true)
                },
                new IMatcher[]
                {
                    strict,
                    new AsterixEndMatcher(strict),
                    new AsterixStartMatcher(strict)
                });
        }
    }
}
