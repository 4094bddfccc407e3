/*
 * Carries the panel forms in use before and after a selected-panel change. The constructor accepts
 * either as null without checking, and both properties can be reassigned after construction.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Panel
{
    public class SelectedPanelChangedEventArgs : System.EventArgs
    {
        #region Private fields

        protected Control _oldPanelForm;
        protected Control _newPanelForm;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a <see cref="SelectedPanelChangedEventArgs"/> object.
        /// </summary>
        public SelectedPanelChangedEventArgs(Control oldPanelForm, Control newPanelForm)
        {
            _oldPanelForm = oldPanelForm;
            _newPanelForm = newPanelForm;
        }
        
        #endregion
		 
        #region Public Methods
		
        /// <summary>
        /// Virtual so derived args can override it; the setter replaces the stored form.
        /// </summary>
        public virtual Control OldPanelForm
        {
            get { return _oldPanelForm; }
            set { _oldPanelForm = value; }
        }

        public virtual Control NewPanelForm
        {
            get { return _newPanelForm; }
            set { _newPanelForm = value; }
        }

        #endregion
    }
}
