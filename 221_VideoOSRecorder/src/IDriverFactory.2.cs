/*
 * Declares a driver factory with one parameterless ProcessEvents method.
 */
#region Using directives


#endregion

namespace VideoOS.Recorder
{
    interface IDriverFactory
    {
        void ProcessEvents();
    }

}
