/*
 * Provides the shared base for panel controls, each paired with a PanelControlFormBase that holds
 * its visible state. Subclasses register a factory under a Guid in a static dictionary, and Create
 * looks that Guid up to build a control for the given ControllerManager. Instance properties
 * forward reads and writes to the form through a cast.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public abstract class PanelControlBase : UIComponentBase
    {
        #region Private members
        /// <summary>
        /// Shared by every subclass. It is filled only through RegisterFactoryMethod and read by
        /// Create.
        /// </summary>
        static private Dictionary<Guid, Func<ControllerManager, PanelControlBase>> _factoryMethodDictionary = new Dictionary<Guid, Func<ControllerManager, PanelControlBase>>();
        #endregion
      
        public abstract Guid PanelControlId { get; }

        protected static void RegisterFactoryMethod(Guid identifier, Func<ControllerManager, PanelControlBase> factoryMethod)
        {
            // Dictionary.Add throws ArgumentException when the Guid is already present, so a
            // second registration for one identifier fails instead of replacing the first.
            _factoryMethodDictionary.Add(identifier, factoryMethod);
        }

        public static PanelControlBase Create(ControllerManager controllerManager, Guid identifier)
        {
            Func<ControllerManager, PanelControlBase> factoryMethod;
            // An unknown Guid throws instead of returning null. This includes a Guid whose
            // subclass has not yet run its static constructor.
            if (!_factoryMethodDictionary.TryGetValue(identifier, out factoryMethod))
                throw new ArgumentException("Do not know how to create object for the specified guid.", "identifier");

            return factoryMethod(controllerManager);
        }

        /// <summary>
        /// Internal, so only types in this assembly can derive from it. The constructor requires a
        /// PanelControlFormBase, and the property casts below depend on that form type.
        /// </summary>
        internal PanelControlBase(ControllerManager controllerManager, PanelControlFormBase panelControlForm)
            : base(controllerManager, panelControlForm)
        {
        }

        #region API

        /// <summary>
        /// Static, so every panel reports the same size, which is taken from the form class.
        /// </summary>
        public static System.Drawing.Size PreferredSize
        {
            get { return PanelControlFormBase.PreferredSize; }
        }

        /// <summary>
        /// Is this panel expanded or collapsed?
        /// </summary>
        public virtual bool Collapsed
        {
            get { return ((PanelControlFormBase)_uiComponentForm).Collapsed; }
            set { ((PanelControlFormBase)_uiComponentForm).Collapsed = value; }
        }

        public bool HideExpandCollapseButton
        {
            get { return ((PanelControlFormBase)_uiComponentForm).HideExpandCollapseButton; }
            set { ((PanelControlFormBase)_uiComponentForm).HideExpandCollapseButton = value; }
        }

        /// <summary>
        /// Number of pixels being used for this control
        /// </summary>
        public int CurrentHeight
        {
            get { return ((PanelControlFormBase)_uiComponentForm).CurrentHeight; }
        }        
        #endregion
    }
}
