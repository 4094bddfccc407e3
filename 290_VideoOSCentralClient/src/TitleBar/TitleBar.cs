/*
 * Title bar component that wraps a TitleBarForm and turns its raw UI events into higher-level
 * behaviour. Maximize, minimize, close and login/logout clicks are re-raised as this object's own
 * events, with the TitleBar as sender. The application and program buttons open context menus
 * built from item lists that callers fill through addMenu and addProgramMenu. Mouse down, move and
 * up on the form's drag area move the parent window. The mouse-down handler sets a flag that the
 * move handler checks, and the mouse-up handler clears it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using VideoOS.Central.Client.Panels;

namespace VideoOS.Central.Client.TitleBar
{
	public class TitleBar : UIComponentBase
	{
        /// <summary>
        /// Backing delegates for the four public events; each stays null until a handler is added
        /// through the matching event accessor.
        /// </summary>
        private System.EventHandler _onMaximizeEvent = null;
        private System.EventHandler _onMinimizeEvent = null;
        private System.EventHandler _onCloseEvent = null;
        private System.EventHandler _onLoginLogoutEvent = null;

        /// <summary>
        /// Items shown in the application menu, in the order they were added by addMenu;
        /// programItems plays the same role for the program menu.
        /// </summary>
        protected ArrayList menuItems = new ArrayList();
		protected ArrayList programItems = new ArrayList();
		
		/// <summary>
		/// The TitleBarForm created here is stored by the base class in _uiComponentForm, which is
		/// why every later cast of that field to TitleBarForm succeeds.
		/// </summary>
		public TitleBar() : base(new TitleBarForm())
		{
            ((TitleBarForm)_uiComponentForm).MaximizeEvent += new EventHandler(TitleBar_MaximizeEvent);
            ((TitleBarForm)_uiComponentForm).MinimizeEvent += new EventHandler(TitleBar_MinimizeEvent);
            ((TitleBarForm)_uiComponentForm).CloseEvent += new EventHandler(TitleBar_CloseEvent);
            ((TitleBarForm)_uiComponentForm).LoginLogoutEvent += new EventHandler(TitleBar_LoginLogoutEvent);
            ((TitleBarForm) _uiComponentForm).AppMoveMouseDownEvent += TitleBar_AppMoveMouseDownEvent;
			((TitleBarForm) _uiComponentForm).AppMoveMouseMoveEvent += TitleBar_AppMoveMouseMoveEvent;
			((TitleBarForm) _uiComponentForm).AppMoveMouseUpEvent += TitleBar_AppMoveMouseUpEvent;
            ((TitleBarForm) _uiComponentForm).ApplicationMenuEvent += TitleBar_ApplicationMenuEvent;
            ((TitleBarForm) _uiComponentForm).ProgramMenuEvent += TitleBar_ProgramMenuEvent;
		}

        internal void HideMorePanel()
        {
            ((TitleBarForm)_uiComponentForm).HideMorePanel();
        }

        public event System.EventHandler MaximizeEvent 
        {
            add 
            {
                _onMaximizeEvent += value; 
            }
            remove
            {
                _onMaximizeEvent -= value; 
            }
        }
		
        /// <summary>
        /// The null check skips the call when nobody has subscribed; subscribers receive the
        /// TitleBar as sender, not the inner form.
        /// </summary>
        protected virtual void FireMaximizeEvent() 
        {			
            if(_onMaximizeEvent != null) 
            {
                _onMaximizeEvent(this, new System.EventArgs());
            }
        }

        public event System.EventHandler MinimizeEvent 
        {
            add 
            {
                _onMinimizeEvent += value; 
            }
            remove
            {
                _onMinimizeEvent -= value; 
            }
        }
		
        protected virtual void FireMinimizeEvent() 
        {			
            if(_onMinimizeEvent != null) 
            {
                _onMinimizeEvent(this, new System.EventArgs());
            }
        }

        public event System.EventHandler CloseEvent
        {
            add 
            {
                _onCloseEvent += value; 
            }
            remove
            {
                _onCloseEvent -= value; 
            }
        }
		
        protected virtual void FireCloseEvent() 
        {			
            if(_onCloseEvent != null) 
            {
                _onCloseEvent(this, new System.EventArgs());
            }
        }

        public event System.EventHandler LoginLogoutEvent
        {
            add 
            {
                _onLoginLogoutEvent += value; 
            }
            remove
            {
                _onLoginLogoutEvent -= value; 
            }
        }
		
        protected virtual void FireLoginLogoutEvent() 
        {			
            if(_onLoginLogoutEvent != null) 
            {
                _onLoginLogoutEvent(this, new System.EventArgs());
            }
        }


		/// <summary>
		/// Drag state: the flag is true between mouse down and mouse up, and the start point is the
		/// cursor position relative to the form control at mouse down.
		/// </summary>
		protected bool _appMoveInProgress = false;
		protected System.Drawing.Point _appMoveMouseStartLocation;

        /// <summary>
        /// Hides the base static PreferredSize and reports the size defined by TitleBarForm
        /// instead.
        /// </summary>
        public static new Size PreferredSize { get { return TitleBarForm.PreferredSize; } }

        /// <summary>
        /// A new ContextMenu is built on every click from the current contents of menuItems, so
        /// items added later appear the next time the menu opens; it is shown at the position the
        /// form supplies.
        /// </summary>
        private void TitleBar_ApplicationMenuEvent(object sender, System.EventArgs e)
        {
            ContextMenu contextMenu = new ContextMenu();
            foreach(MenuItem menuItem in menuItems)
            {
                contextMenu.MenuItems.Add(menuItem);
            }

            contextMenu.Show(_uiComponentForm, ((TitleBarForm) _uiComponentForm).GetApplicationMenuLocation());
        }

		private void TitleBar_ProgramMenuEvent(object sender, System.EventArgs e)
		{
			ContextMenu contextMenu = new ContextMenu();
			foreach(MenuItem menuItem in programItems)
			{
				contextMenu.MenuItems.Add(menuItem);
			}

			contextMenu.Show(_uiComponentForm, ((TitleBarForm) _uiComponentForm).GetProgramMenuLocation());
		}

        /// <summary>
        /// Relays the form's event to this object's subscribers; the minimize, close and
        /// login/logout handlers below follow the same pattern.
        /// </summary>
        private void TitleBar_MaximizeEvent(object sender, System.EventArgs e)
        {
            FireMaximizeEvent(); 
        }

        private void TitleBar_MinimizeEvent(object sender, System.EventArgs e)
        {
            FireMinimizeEvent(); 
        }

        private void TitleBar_CloseEvent(object sender, System.EventArgs e)
        {
            FireCloseEvent(); 
        }

        private void TitleBar_LoginLogoutEvent(object sender, System.EventArgs e)
        {
            FireLoginLogoutEvent(); 
        }

        private void TitleBar_AppMoveMouseDownEvent(object sender, MouseEventArgs e)
        {
        	_appMoveInProgress = true;
        	_appMoveMouseStartLocation = new Point(e.X, e.Y);
        }

		/// <summary>
		/// Mouse coordinates are relative to the form control, which travels with the window, so
		/// each move shifts the window by the cursor's offset from the start point. Example: start
		/// (10,5) and a move at (14,3) move the window by +4 and -2.
		/// </summary>
		private void TitleBar_AppMoveMouseMoveEvent(object sender, MouseEventArgs e)
		{
			if (!_appMoveInProgress) return;
			_uiComponentForm.ParentForm.Location = new Point(_uiComponentForm.ParentForm.Location.X + (e.X - _appMoveMouseStartLocation.X), _uiComponentForm.ParentForm.Location.Y + (e.Y - _appMoveMouseStartLocation.Y));
		}

		/// <summary>
		/// Clearing the flag makes later mouse moves without a pressed button leave the window in
		/// place.
		/// </summary>
		private void TitleBar_AppMoveMouseUpEvent(object sender, MouseEventArgs e)
		{
			_appMoveInProgress = false;
		}

		public void addMenu(MenuItem mi) {	menuItems.Add(mi);	}
		public void addProgramMenu(MenuItem mi) { programItems.Add(mi);	}

	    /// <summary>
	    /// Write-only; the value is passed straight to the form's title label.
	    /// </summary>
	    public string Text { set { ((TitleBarForm) _uiComponentForm).ProductTitleText = value; } }
	}
}
