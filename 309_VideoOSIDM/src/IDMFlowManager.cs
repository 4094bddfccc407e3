using System.Collections.Generic;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.IDM
{
    ///<summary>
    ///IDM wizard flow manager
    ///</summary>
    public class IDMFlowManager : IFlowManager
    {
        private Wizard _wizard;

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="wizard"></param>
        public IDMFlowManager(Wizard wizard)
        {
            _wizard = wizard;
        }

        public Dictionary<string, IPageSetupActions> PageSetupActions { get; set; }

        public void Back() { }

        public void Next() { }

        /// <summary>
        /// Trigger an event so that IDM wizard could catch it
        /// </summary>
        /// <param name="eventName"></param>
        public void TriggerEvent(string eventName) 
        {
            // Every event advances the wizard exactly one step, whatever eventName holds. With no
            // wizard, triggering does nothing.
            if (_wizard != null)
            {
                 _wizard.Next();
            }
        }

        /// <summary>
        /// The parameters are not used: every event advances the wizard one step.
        /// </summary>
        public void TriggerEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            TriggerEvent(eventName);
        }
    }
}
