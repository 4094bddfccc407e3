/*
 * Lets a WPF view item stand where a WinForms ViewItemUserControl is expected. The WPF control
 * sits in an ElementHost that fills this control, and lifecycle calls, printing and state
 * properties are passed on to it. While a child is attached, each property uses the child; without
 * one, it uses the base implementation. Six request and click events from the child are re-raised
 * as this control's own events, and that subscription follows whichever child is currently
 * attached.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace VideoOS.Platform.Client
{
    internal class ViewItemWpfUserControlWinFormsWrapper : ViewItemUserControl
    {
        /// <summary>
        /// Null until WpfControl is assigned and again after Close; every forwarding member checks
        /// it.
        /// </summary>
        private ViewItemWpfUserControl _wpfControl = null;

        private IContainer components = null;

        private System.Windows.Forms.Integration.ElementHost _childHost;

        public ViewItemWpfUserControlWinFormsWrapper()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The child is initialized before the base.
        /// </summary>
        public override void Init()
        {
            if (_wpfControl != null)
                _wpfControl.Init();
            base.Init();
        }

        /// <summary>
        /// The child is detached and the host disposed before the WPF control is closed. Clearing
        /// the field afterwards makes every property fall back to the base values.
        /// </summary>
        public override void Close()
        {
            _childHost.Child = null;
            _childHost.Dispose();

            // Handlers are removed first, so the closing child can no longer raise events through
            // this wrapper.
            if (_wpfControl != null)
            {
                UnsubscribeChildEvents();
                _wpfControl.Close();
                _wpfControl = null;
            }

            base.Close();
        }

        /// <summary>
        /// With no child, nothing prints; the base Print is not called.
        /// </summary>
        public override void Print()
        {
            if (_wpfControl != null)
                _wpfControl.Print();
        }

        public override void Print(string name, string information)
        {
            if (_wpfControl != null)
                _wpfControl.Print(name, information);
        }

        /// <summary>
        /// This property is write-only. The old child's handlers are removed before the field is
        /// replaced, so the previous control stops firing through this wrapper. Assigning null
        /// empties the host and subscribes nothing.
        /// </summary>
        public ViewItemWpfUserControl WpfControl
        {
            set
            {
                UnsubscribeChildEvents();
                _wpfControl = value;
                _childHost.Child = value;
                SubscribeChildEvents();
            }
        }

        /// <summary>
        /// Hidden, Maximized and Selected write either to the child or to the base, never both. The
        /// base value can therefore differ from what the getter reports while a child is attached.
        /// </summary>
        public override bool Hidden
        {
            get
            {
                if (_wpfControl != null)
                    return _wpfControl.Hidden;
                return base.Hidden;
            }
            set
            {
                if (_wpfControl != null)
                    _wpfControl.Hidden = value;
                else
                    base.Hidden = value;
            }
        }

        public override bool Maximizable
        {
            get
            {
                if (_wpfControl != null)
                    return _wpfControl.Maximizable;
                return base.Maximizable;
            }
        }

        public override bool Maximized
        {
            get
            {
                if (_wpfControl != null)
                    return _wpfControl.Maximized;
                return base.Maximized;
            }
            set
            {
                if (_wpfControl != null)
                    _wpfControl.Maximized = value;
                else
                    base.Maximized = value;
            }
        }

        public override bool Selectable
        {
            get
            {
                if (_wpfControl != null)
                    return _wpfControl.Selectable;
                return base.Selectable;
            }
        }

        public override bool Selected
        {
            get
            {
                if (_wpfControl != null)
                    return _wpfControl.Selected;
                return base.Selected;
            }
            set
            {
                if (_wpfControl != null)
                    _wpfControl.Selected = value;
                else
                    base.Selected = value;
            }
        }

        public override bool ShowToolbar
        {
            get
            {
                if (_wpfControl != null)
                    return _wpfControl.ShowToolbar;
                return base.ShowToolbar;
            }
        }

        /// <summary>
        /// Pairs with UnsubscribeChildEvents, which removes the same six handlers. Reassigning the
        /// same control therefore does not stack duplicate handlers.
        /// </summary>
        private void SubscribeChildEvents()
        {
            if (_wpfControl != null)
            {
                _wpfControl.SelectRequestEvent += _wpfControl_SelectRequestEvent;
                _wpfControl.DeselectRequestEvent += _wpfControl_DeselectRequestEvent;
                _wpfControl.MaximizeRequestEvent += _wpfControl_MaximizeRequestEvent;
                _wpfControl.RestoreRequestEvent += _wpfControl_RestoreRequestEvent;
                _wpfControl.ClickEvent += _wpfControl_ClickEvent;
                _wpfControl.DoubleClickEvent += _wpfControl_DoubleClickEvent;
            }
        }

        private void UnsubscribeChildEvents()
        {
            if (_wpfControl != null)
            {
                _wpfControl.SelectRequestEvent -= _wpfControl_SelectRequestEvent;
                _wpfControl.DeselectRequestEvent -= _wpfControl_DeselectRequestEvent;
                _wpfControl.MaximizeRequestEvent -= _wpfControl_MaximizeRequestEvent;
                _wpfControl.RestoreRequestEvent -= _wpfControl_RestoreRequestEvent;
                _wpfControl.ClickEvent -= _wpfControl_ClickEvent;
                _wpfControl.DoubleClickEvent -= _wpfControl_DoubleClickEvent;
            }
        }

        /// <summary>
        /// Each handler passes on neither the child's sender nor its arguments; it only raises the
        /// matching event on this wrapper.
        /// </summary>
        void _wpfControl_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        void _wpfControl_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        void _wpfControl_RestoreRequestEvent(object sender, EventArgs e)
        {
            FireRestoreRequestEvent();
        }

        void _wpfControl_MaximizeRequestEvent(object sender, EventArgs e)
        {
            FireMaximizeRequestEvent();
        }

        void _wpfControl_DeselectRequestEvent(object sender, EventArgs e)
        {
            FireDeselectRequestEvent();
        }

        void _wpfControl_SelectRequestEvent(object sender, EventArgs e)
        {
            FireSelectRequestEvent();
        }

        /// <summary>
        /// Copies WindowInformation only when the child has none, so a value set directly on the
        /// child is kept. A child assigned after Load does not get it here.
        /// </summary>
        private void ViewItemWpfUserControlWinFormsWrapper_Load(object sender, EventArgs e)
        {
            if (_wpfControl != null && _wpfControl.WindowInformation == null)
                _wpfControl.WindowInformation = this.WindowInformation;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._childHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // _childHost
            // 
            this._childHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._childHost.Location = new System.Drawing.Point(0, 0);
            this._childHost.Name = "_childHost";
            this._childHost.Size = new System.Drawing.Size(150, 150);
            this._childHost.TabIndex = 1;
            this._childHost.Text = "elementHost1";
            this._childHost.Child = null;
            // 
            // ViewItemWpfUserControlWinFormsWrapper
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._childHost);
            this.Font = new System.Drawing.Font("Arial", 9.25F);
            this.Name = "ViewItemWpfUserControlWinFormsWrapper";
            this.Load += new System.EventHandler(this.ViewItemWpfUserControlWinFormsWrapper_Load);
            this.ResumeLayout(false);
        }
    }
}
