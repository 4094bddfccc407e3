using System;
using System.Collections.Generic;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Require that BeforeActivate, CollectParameters reposition to actions to UI thread
    /// </summary>
    /// <typeparam name="TContent"></typeparam>
    public interface IWizardCommonPageSubscription<TContent>
    {
        /// <summary>
        /// Identifies the page subscription independently of its content type.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Prepare UI content, values to enter, suggestions from previous installations, text
        /// </summary>
        /// <param name="parameters">Parameters collected so far</param>
        /// <returns></returns>
        bool BeforeActivate(Dictionary<string, string> parameters);
        /// <summary>
        /// Returns the content that BeforeActivate prepared, so it is expected to be called after
        /// BeforeActivate.
        /// </summary>
        TContent GetContent();

        /// <summary>
        /// Parameters should be control that the values are placed correctly. Typically only need validation
        /// when MOVING FORWARD
        /// Returns correct params
        /// </summary>
        /// <param name="content">Content holding the values to be validated</param>
        /// <returns>List of parameters</returns>
        Dictionary<string, string> CollectParameters(TContent content);
    }
}
