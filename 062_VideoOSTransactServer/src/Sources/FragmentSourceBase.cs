/*
 * Base for a pipeline stage that passes fragments and line ends to one next stage. SetSink must be
 * called before either send method, and it rejects null.
 */
using System;
using System.Text;
using System.Threading.Tasks;

namespace VideoOS.Transact.Server.Sources
{
    abstract class FragmentSourceBase : IFragmentSource
    {
        private IFragmentSink _nextProcessingStep;

        public void SetSink(IFragmentSink nextProcessingStep)
        {
            if (nextProcessingStep == null)
            {
                throw new ArgumentNullException("nextProcessingStep");
            }

            _nextProcessingStep = nextProcessingStep;
        }

        protected async Task SendFragment(StringBuilder fragment, DateTime timestampUtc)
        {
            // A null fragment is skipped without calling the next stage; a line end is always
            // forwarded.
            if (fragment != null)
            {
                await _nextProcessingStep.TransformFragment(fragment, timestampUtc);
            }
        }

        protected async Task SendTerminateLine(DateTime timestampUtc)
        {
            await _nextProcessingStep.TerminateLine(timestampUtc);
        }
    }
}
