/*
 * Abstract base for panels: it keeps the selection flag and the list of added panel controls, and
 * requires subclasses to supply a label and an icon. AddPanelControl records each control once and
 * hands the control's form to the panel form along with a flag for maximized height. The
 * expand-state methods default to doing nothing, so subclasses that show a views tree override
 * them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Panels
{
    public abstract class PanelBase : UIComponentBase
    {
        #region Protected fields

        protected bool _selected = false;

        #endregion

        #region Abstract methods

        public abstract string GetPanelLabel();

        public abstract Image GetPanelIcon();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a Panel object.
        /// </summary>
        internal PanelBase(ControllerManager controllerManager, PanelFormBase panelForm):
            base(controllerManager, (UIComponentFormBase)panelForm)
        {
        }

        #endregion

        #region Public methods

        #region Events

        #region Accessor methods

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Holds controls in the order they were added, which is also the order their forms are
        /// passed to the panel form.
        /// </summary>
        protected ArrayList _panelControls = new ArrayList();

        public static Size PreferredSize
        {
            get
            {
                // Static; every panel reports the same size, taken from PanelFormBase.
                return PanelFormBase.PreferredSize;
            }
        }

        public virtual bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        /// <summary>
        /// With no views tree, this returns a zero-length array rather than null.
        /// </summary>
        public virtual bool[] GetGroupViewsTreeNodeExpandStates()
        {
            return new bool[0];
        }

        public virtual void SetGroupViewsTreeNodeExpandStates(bool[] nodeExpandStates)
        {
        }

        /// <summary>
        /// ArrayList.Contains compares with Equals, so adding the same control twice returns false
        /// and leaves the form untouched.
        /// </summary>
        public bool AddPanelControl(PanelControlBase panelControl, bool maximizeHeight)
        {
            if (_panelControls.Contains(panelControl))
            {
                return false;
            }

            // The control is listed before its form is added; if the cast of FormControl below
            // throws, the control stays listed without a form.
            _panelControls.Add(panelControl);
            ((PanelFormBase)_uiComponentForm).AddPanelControlForm((PanelControlFormBase)panelControl.FormControl, maximizeHeight);

            return true;
        }

        #endregion

        #region Private methods

        #endregion

        #endregion
    }
}
