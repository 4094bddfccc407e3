// Stand-in for Infragistics.Win.UltraWinTabControl: a tab control whose tabs (each with a key and
// the page control that it shows) are a row of buttons along the top; selecting a tab shows its
// page and raises SelectedTabChanged (SelectedTabChanging before, which can cancel it). The tab
// strip is the same control. The tab row stands on the side that TabOrientation names; a tab's
// Appearance gives its button an image and text colour.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle
    {
        Default,
        VisualStudio2005,
        /// <summary>No tab row: the pages are the steps of a wizard, selected by its own buttons.</summary>
        Wizard,
        Flat
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);

    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

    public delegate void ActiveTabChangingEventHandler(object sender, ActiveTabChangingEventArgs e);

    /// <summary>The tab that the user chose, which a handler may refuse with Cancel.</summary>
    public class ActiveTabChangingEventArgs : CancelEventArgs
    {
        public ActiveTabChangingEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; }
    }

    public class SelectedTabChangingEventArgs : ActiveTabChangingEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab tab) : base(tab)
        {
        }
    }

    public class ActiveTabChangedEventArgs : EventArgs
    {
        public ActiveTabChangedEventArgs(UltraTab previousTab, UltraTab tab)
        {
            PreviousActiveTab = previousTab;
            Tab = tab;
        }

        public UltraTab PreviousActiveTab { get; }

        public UltraTab Tab { get; }
    }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; }
    }

    /// <summary>
    /// The page of one tab.
    /// </summary>
    public class UltraTabPageControl : Panel
    {
        /// <summary>The tab whose page this is.</summary>
        public UltraTab Tab => (Parent as UltraTabControl)?.Tabs.FirstOrDefault(t => t.TabPage == this);
    }

    /// <summary>
    /// The page whose controls every tab shows.
    /// </summary>
    public class UltraTabSharedControlsPage : Panel
    {
    }

    public class UltraTab
    {
        private string text;

        private Infragistics.Win.Appearance appearance;

        public UltraTab()
        {
            Appearance = new Infragistics.Win.Appearance();
        }

        /// <summary>The tab that a form designer made (the designers pass true); made as any other.</summary>
        public UltraTab(bool designerCreated) : this()
        {
        }

        /// <summary>The image and text colour of the tab's button.</summary>
        public Infragistics.Win.Appearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value;
                value.PropertyChanged += (s, e) => ApplyAppearance(value);
                ApplyAppearance(value);
            }
        }

        private void ApplyAppearance(Infragistics.Win.Appearance value)
        {
            if (value != appearance)
                return;
            Button.Image = value.Image as Image;
            if (!value.ForeColor.IsEmpty)
                Button.ForeColor = value.ForeColor;
        }

        /// <summary>The active tab is the selected one.</summary>
        public bool Active
        {
            get { return Selected; }
            set { Selected = value; }
        }

        public Infragistics.Win.DefaultableBoolean AllowMoving { get; set; }

        /// <summary>Takes the tab out of its control.</summary>
        public void Dispose()
        {
            Owner?.Tabs.Remove(this);
            Button.Dispose();
        }

        internal UltraTabControl Owner { get; set; }
        internal RadioButton Button { get; } = new RadioButton { Appearance = System.Windows.Forms.Appearance.Button, AutoSize = true };

        public string Key { get; set; }

        public UltraTabPageControl TabPage { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; Button.Text = value; }
        }

        public string ToolTipText { get; set; }

        /// <summary>A disabled tab's button cannot be chosen.</summary>
        public bool Enabled
        {
            get { return Button.Enabled; }
            set { Button.Enabled = value; }
        }

        /// <summary>A hidden tab has no button in the tab row.</summary>
        public bool Visible
        {
            get { return Button.Visible; }
            set { Button.Visible = value; }
        }

        public string ForceApplyResources { get; set; }

        /// <summary>The tab's place in its control's tabs; -1 when it belongs to none.</summary>
        public int Index => Owner != null ? Owner.Tabs.IndexOf(this) : -1;

        public bool Selected
        {
            get { return Owner != null && Owner.SelectedTab == this; }
            set
            {
                if (value && Owner != null)
                    Owner.SelectedTab = this;
            }
        }
    }

    public class UltraTabsCollection : Collection<UltraTab>
    {
        private readonly UltraTabControl owner;

        internal UltraTabsCollection(UltraTabControl owner)
        {
            this.owner = owner;
        }

        public UltraTab this[string key]
        {
            get
            {
                foreach (var tab in this)
                    if (tab.Key == key)
                        return tab;
                throw new ArgumentException("No tab has the key " + key, nameof(key));
            }
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (var tab in tabs)
                Add(tab);
        }

        protected override void InsertItem(int index, UltraTab item)
        {
            base.InsertItem(index, item);
            owner.Attach(item);
        }
    }

    public class UltraTabControl : Panel, ISupportInitialize
    {
        private readonly FlowLayoutPanel header = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private UltraTab selectedTab;
        private UltraTabControlStyle style;

        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
            Controls.Add(header);
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public event SelectedTabChangingEventHandler SelectedTabChanging;

        public event ActiveTabChangedEventHandler ActiveTabChanged;

        /// <summary>Raised when the user chooses another tab; a cancelled choice keeps the tab shown.</summary>
        public event ActiveTabChangingEventHandler ActiveTabChanging;

        /// <summary>The controls that every tab shows: they stand on the selected tab's page.</summary>
        public System.Collections.Generic.List<Control> SharedControls { get; } = new System.Collections.Generic.List<Control>();

        public Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public UltraTabsCollection Tabs { get; }

        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        private Infragistics.Win.UltraWinTabs.TabOrientation tabOrientation;

        /// <summary>Where the tab row stands: along the top (the default), the bottom, the left or the right.</summary>
        public Infragistics.Win.UltraWinTabs.TabOrientation TabOrientation
        {
            get { return tabOrientation; }
            set
            {
                tabOrientation = value;
                header.Dock = value == Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft ? DockStyle.Bottom
                    : value == Infragistics.Win.UltraWinTabs.TabOrientation.LeftTop ? DockStyle.Left
                    : value == Infragistics.Win.UltraWinTabs.TabOrientation.RightTop ? DockStyle.Right : DockStyle.Top;
                header.FlowDirection = header.Dock == DockStyle.Left || header.Dock == DockStyle.Right ? FlowDirection.TopDown : FlowDirection.LeftToRight;
            }
        }

        public UltraTabControlStyle Style
        {
            get { return style; }
            set { style = value; header.Visible = value != UltraTabControlStyle.Wizard; }
        }

        public Infragistics.Win.UltraWinTabs.TabScrollButtons ScrollButtons { get; set; }

        /// <summary>The tab that has the focus: here always the selected one.</summary>
        public UltraTab ActiveTab
        {
            get { return SelectedTab; }
            set { SelectedTab = value; }
        }

        public Infragistics.Win.UIElementButtonStyle TabButtonStyle { get; set; }

        public UltraTab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                if (value == selectedTab)
                    return;
                var changing = new SelectedTabChangingEventArgs(value);
                SelectedTabChanging?.Invoke(this, changing);
                if (changing.Cancel)
                {
                    foreach (var tab in Tabs)
                        tab.Button.Checked = tab == selectedTab;
                    return;
                }
                var previous = selectedTab;
                selectedTab = value;
                foreach (var tab in Tabs)
                {
                    tab.Button.Checked = tab == value;
                    if (tab.TabPage != null)
                    {
                        tab.TabPage.Dock = DockStyle.Fill;
                        tab.TabPage.Visible = tab == value;
                        if (tab == value)
                            tab.TabPage.BringToFront();
                    }
                }
                foreach (Control control in SharedControls)
                {
                    if (value?.TabPage != null)
                    {
                        control.Parent = value.TabPage;
                        control.BringToFront();
                    }
                }
                SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(value));
                ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(previous, value));
            }
        }

        internal void Attach(UltraTab tab)
        {
            tab.Owner = this;
            tab.Button.CheckedChanged += (s, e) =>
            {
                if (!tab.Button.Checked || tab == selectedTab)
                    return;
                var changing = new ActiveTabChangingEventArgs(tab);
                ActiveTabChanging?.Invoke(this, changing);
                if (changing.Cancel && selectedTab != null)
                    selectedTab.Button.Checked = true;
                else
                    SelectedTab = tab;
            };
            header.Controls.Add(tab.Button);
            if (tab.TabPage != null)
                tab.TabPage.Visible = false;
        }

        public void BeginInit()
        {
        }

        /// <summary>Stops drawing while the caller changes several tabs.</summary>
        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout();
        }

        public void EndInit()
        {
            if (SharedControlsPage != null)
                SharedControlsPage.Visible = SharedControlsPage.Controls.Count > 0;
            if (selectedTab == null && Tabs.Count > 0)
                SelectedTab = Tabs[0];
        }
    }

    public class UltraTabStripControl : UltraTabControl
    {
    }
}
