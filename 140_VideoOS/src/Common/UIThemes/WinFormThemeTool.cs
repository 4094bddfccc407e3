/*
 * Holds one dark or light palette of WinForms colors and button background images, and applies it
 * to a whole control tree. SetTheme fills every property from one of two hard-coded sets, and the
 * constructor picks dark, so the values exist before any theming. ThemeWinFormControl then reads
 * those properties, styles each control by type and recurses into its children. It also hooks
 * GroupBox painting and button mouse and enabled events. Those handlers read the properties when
 * each event fires, so after a later SetTheme they apply the new palette. A weak-reference list
 * keeps button handlers from being attached twice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace VideoOS.Common.UIThemes
{
    public class WinFormThemeTool
    {
        /// <summary>
        /// These are the only two values SetTheme recognizes; any other int matches no case and
        /// leaves every property as it was.
        /// </summary>
        private const int DarkTheme = 0;
        private const int LightTheme = 1;

        public Color BorderColor { get; private set; }
        public Color BackgroundColor { get; private set; }
        public Color GradientStartColor { get; private set; }
        public Color GradientStopColor { get; private set; }
        public Color TitleBarGradientStartColor { get; private set; }
        public Color TitleBarGradientStopColor { get; private set; }
        public Color TitleBarTextColor { get; private set; }
        public Color TextColor { get; private set; }
        public Color ButtonNormalBorder { get; private set; }
        public Color ButtonDisabledBackground { get; private set; }
        public Color ButtonDisabledForeground { get; private set; }
        public Image ButtonNormalBackgroundImage { get; private set; }
        public Image ButtonMouseOverBackgroundImage { get; private set; }
        public Image ButtonMouseDownBackgroundImage { get; private set; }
        public Color ComboBoxBackgroundColor { get; private set; }
        public Color ContentHolderHeaderColor { get; private set; }
        public Color ContentHolderSelectedHeaderColor { get; private set; }
        public Color ContentHolderHeaderTextColor { get; private set; }
        public Color ContentHolderSelectedHeaderTextColor { get; private set; }
        public Color TextBoxBackgroundColor { get; private set; }
        public Color SeparatorLinesColor { get; private set; }
        public Color ViewItemSelectedBorder { get; private set; }
        public Color ViewItemGlobalSelectedBorder { get; private set; }
        public Color ListHeaderBackColor { get; private set; }
        public Color ListHeaderForeColor { get; private set; }
        public Color ListSelectedBackColor { get; private set; }
        public Color SCTooltipBorderColor { get; private set; }
        public Color SCTooltipBackgroundColor { get; private set; }
        public Color SCTooltipForegroundColor { get; private set; }

        public WinFormThemeTool()
        {
            // Calling SetTheme here means construction already loads three embedded images and
            // throws if any of them cannot be read.
            SetTheme(DarkTheme);
        }

        /// <summary>
        /// Both cases assign the same full set of properties, so switching themes never leaves
        /// values from the other palette behind. Controls that are already themed keep their static
        /// colors until ThemeWinFormControl runs again, but the button and group box handlers use
        /// the new values on their next event.
        /// </summary>
        public void SetTheme(int newTheme)
        {
            switch (newTheme)
            {
                case DarkTheme:
                    BorderColor = Color.FromArgb(84, 92, 95);
                    GradientStartColor = Color.FromArgb(29, 35, 40);
                    GradientStopColor = Color.FromArgb(1, 1, 1);
                    BackgroundColor = Color.FromArgb(30, 30, 30);
                    ComboBoxBackgroundColor = Color.FromArgb(30, 30, 30);
                    TitleBarGradientStartColor = Color.FromArgb(49, 59, 66);
                    TitleBarGradientStopColor = Color.FromArgb(24, 28, 30);
                    TitleBarTextColor = Color.FromArgb(255, 255, 255);
                    TextColor = Color.FromArgb(255, 255, 255);
                    ButtonNormalBorder = Color.FromArgb(137, 137, 137);
                    ButtonDisabledBackground = Color.FromArgb(116, 116, 116);
                    ButtonDisabledForeground = Color.FromArgb(192, 192, 192);
                    ContentHolderHeaderColor = Color.FromArgb(0, 0, 0);
                    ContentHolderSelectedHeaderColor = Color.FromArgb(0, 0, 0);
                    ContentHolderHeaderTextColor = Color.FromArgb(255, 255, 255);
                    ContentHolderSelectedHeaderTextColor = Color.FromArgb(255, 255, 255);
                    TextBoxBackgroundColor = Color.FromArgb(43, 43, 43);

                    // Resource names are the assembly name followed by the dotted folder path. If
                    // a name does not match, GetManifestResourceStream returns null and
                    // Image.FromStream throws.
                    var executingAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                    ButtonNormalBackgroundImage = Image.FromStream(Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream(executingAssemblyName + ".Themes.Dark.Images.WinForm.ButtonBgNormal.png"));
                    ButtonMouseOverBackgroundImage = Image.FromStream(Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream(executingAssemblyName + ".Themes.Dark.Images.WinForm.ButtonBgMouseOver.png"));
                    ButtonMouseDownBackgroundImage = Image.FromStream(Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream(executingAssemblyName + ".Themes.Dark.Images.WinForm.ButtonBgMouseDown.png"));

                    SeparatorLinesColor = Color.FromArgb(84, 92, 95);
                    ViewItemSelectedBorder = Color.FromArgb(141, 141, 141);
                    ViewItemGlobalSelectedBorder = Color.FromArgb(60, 159, 230);

                    ListHeaderBackColor = Color.FromArgb(54, 60, 65);
                    ListHeaderForeColor = Color.White;
                    ListSelectedBackColor = Color.FromArgb(104, 174, 224);
                    SCTooltipBorderColor = Color.FromArgb(213, 213, 213);
                    SCTooltipBackgroundColor = Color.FromArgb(140, 140, 140);
                    SCTooltipForegroundColor = Color.FromArgb(255, 255, 255);
                    break;

                case LightTheme:
                    BorderColor = Color.FromArgb(238, 238, 238);
                    GradientStartColor = Color.FromArgb(220, 220, 220);
                    GradientStopColor = Color.FromArgb(255, 255, 255);
                    BackgroundColor = Color.FromArgb(229, 229, 229);
                    ComboBoxBackgroundColor = Color.FromArgb(255, 255, 255);
                    TitleBarGradientStartColor = Color.FromArgb(255, 255, 255);
                    TitleBarGradientStopColor = Color.FromArgb(215, 215, 215);
                    TitleBarTextColor = Color.FromArgb(49, 49, 49);
                    TextColor = Color.FromArgb(49, 49, 49);
                    ButtonNormalBorder = Color.FromArgb(137, 137, 137);
                    ButtonDisabledBackground = Color.FromArgb(230, 230, 230);
                    ButtonDisabledForeground = Color.FromArgb(210, 210, 210);
                    ContentHolderHeaderColor = Color.FromArgb(0, 0, 0);
                    ContentHolderSelectedHeaderColor = Color.FromArgb(0, 0, 0);
                    ContentHolderHeaderTextColor = Color.FromArgb(255, 255, 255);
                    ContentHolderSelectedHeaderTextColor = Color.FromArgb(255, 255, 255);
                    TextBoxBackgroundColor = Color.FromArgb(255, 255, 255);

                    // This needs a different name because all sections of a switch share one
                    // scope, and redeclaring executingAssemblyName would not compile.
                    var executingAssemblyName2 = Assembly.GetExecutingAssembly().GetName().Name;
                    ButtonNormalBackgroundImage = Image.FromStream(Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream(executingAssemblyName2 + ".Themes.Light.Images.WinForm.ButtonBgNormal.png"));
                    ButtonMouseOverBackgroundImage = Image.FromStream(Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream(executingAssemblyName2 + ".Themes.Light.Images.WinForm.ButtonBgMouseOver.png"));
                    ButtonMouseDownBackgroundImage = Image.FromStream(Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream(executingAssemblyName2 + ".Themes.Light.Images.WinForm.ButtonBgMouseDown.png"));

                    SeparatorLinesColor = Color.FromArgb(192, 192, 192);
                    ViewItemSelectedBorder = Color.FromArgb(141, 141, 141);
                    ViewItemGlobalSelectedBorder = Color.FromArgb(60, 159, 230);

                    ListHeaderBackColor = Color.FromArgb(245, 245, 245);
                    ListHeaderForeColor = Color.Black;
                    ListSelectedBackColor = Color.FromArgb(104, 174, 224);
                    SCTooltipBorderColor = Color.FromArgb(213, 213, 213);
                    SCTooltipBackgroundColor = Color.FromArgb(140, 140, 140);
                    SCTooltipForegroundColor = Color.FromArgb(255, 255, 255);
                    break;
            }
        }

        /// <summary>
        /// Draws a group box with a custom frame whose top edge runs through the middle of the
        /// caption, with the caption drawn over it. Paints with an empty clip height are skipped.
        /// </summary>
        private void PaintBorderGroupBox(object sender, PaintEventArgs p)
        {
            if (p.ClipRectangle.Height > 0)
            {
                GroupBox groupBox = (GroupBox)sender;

                p.Graphics.Clear(BackgroundColor);

                // Adding "W" widens the measured caption by one wide character, so the gap erased
                // in the border extends slightly past the text.
                Size textSize = TextRenderer.MeasureText(groupBox.Text + "W", groupBox.Font);
                Rectangle borderRect = new Rectangle(0, 0, groupBox.Width, groupBox.Height);
                // With a caption height of 16 and a box height of 100, the border starts at Y=8
                // and has a height of 100-9=91. It therefore ends at Y=99, inside the control.
                borderRect.Y += (textSize.Height / 2);
                borderRect.Height -= (textSize.Height / 2 + 1);
                // If the box is shorter than half the caption height plus one, only the background
                // clear happens, and no border or text is drawn.
                if (borderRect.Height > 0)
                {
                    ControlPaint.DrawBorder(p.Graphics, borderRect,
                        BorderColor,
                        ButtonBorderStyle.Solid);

                    Rectangle textRect = new Rectangle(6, 0, textSize.Width, textSize.Height);
                    // Filling the caption area first erases the part of the top border line that
                    // runs under the text, starting 6 pixels from the left edge.
                    p.Graphics.FillRectangle(new SolidBrush(BackgroundColor), textRect);
                    p.Graphics.DrawString(groupBox.Text, groupBox.Font, new SolidBrush(TextColor), textRect);
                }
            }
        }

        /// <summary>
        /// Themes the control and then all its descendants. The Tag "DoNotThemeMeButDoThemeChilds"
        /// skips styling of that control only, while a child whose Tag is "DoNotThemeMe" is skipped
        /// together with its whole subtree. Equals returns false for a null or non-string Tag, so
        /// untagged controls are themed.
        /// </summary>
        public void ThemeWinFormControl(Control newCtrl)
        {
            if (!((string)"DoNotThemeMeButDoThemeChilds").Equals(newCtrl.Tag))
            {
                if (newCtrl is IThemeAwareWinFormControl themeAwareControl)
                {
                    // A theme-aware control gets its own callback first and then still receives
                    // the type-based styling below if it matches one of those types.
                    themeAwareControl.DoThemeControl(this);
                }

                if (newCtrl is GroupBox ctrlGroup)
                {
                    ctrlGroup.ForeColor = TextColor;
                    ctrlGroup.BackColor = BackgroundColor;
                    // The GroupBox colors set here serve as fallbacks; the actual frame and
                    // caption come from PaintBorderGroupBox using BackgroundColor, BorderColor and
                    // TextColor.
                    ctrlGroup.Paint += PaintBorderGroupBox;
                }
                else if (newCtrl is CheckBox ctrlCB)
                {
                    ctrlCB.ForeColor = TextColor;
                }
                else if (newCtrl is Label ctrlLabel)
                {
                    ctrlLabel.ForeColor = TextColor;
                    ctrlLabel.BackColor = BackgroundColor;
                }
                else if (newCtrl is Panel ctrlPanel)
                {
                    ctrlPanel.BackColor = BackgroundColor;
                }
                else if (newCtrl is Form ctrlForm)
                {
                    ctrlForm.BackColor = BackgroundColor;
                }
                else if (newCtrl is DataGrid ctrlDataGrid)
                {
                    ctrlDataGrid.BackColor = BackgroundColor;
                }
                else if (newCtrl is DataGridView ctrlDataGrit)
                {
                    // Header styles only take effect with visual styles turned off, so this is
                    // needed before the header colors below are set.
                    ctrlDataGrit.EnableHeadersVisualStyles = false;
                    ctrlDataGrit.BackColor = BackgroundColor;
                    ctrlDataGrit.BackgroundColor = BackgroundColor;
                    ctrlDataGrit.ForeColor = TextColor;
                    ctrlDataGrit.GridColor = SeparatorLinesColor;
                    ctrlDataGrit.DefaultCellStyle.BackColor = BackgroundColor;
                    ctrlDataGrit.DefaultCellStyle.ForeColor = TextColor;
                    ctrlDataGrit.ColumnHeadersDefaultCellStyle.BackColor = BackgroundColor;
                    ctrlDataGrit.ColumnHeadersDefaultCellStyle.ForeColor = TextColor;
                }
                else if (newCtrl is RadioButton ctrlRB)
                {
                    ctrlRB.BackColor = BackgroundColor;
                    ctrlRB.ForeColor = TextColor;
                }
                else if (newCtrl is Button ctrlButton)
                {
                    ctrlButton.FlatStyle = FlatStyle.Flat;
                    // BackColor is what shows when BackgroundImage is null, which is the case for
                    // disabled buttons here and in WinFormButton_EnabledChanged.
                    ctrlButton.BackColor = ButtonDisabledBackground;
                    ctrlButton.BackgroundImage = ButtonNormalBackgroundImage;
                    ctrlButton.BackgroundImageLayout = ImageLayout.Stretch;
                    ctrlButton.FlatAppearance.BorderColor = ButtonNormalBorder;
                    ctrlButton.ForeColor = TextColor;

                    // A button that is already disabled at theming time gets the same look that
                    // WinFormButton_EnabledChanged gives when it becomes disabled.
                    if (!ctrlButton.Enabled)
                    {
                        ctrlButton.BackgroundImage = null;
                        ctrlButton.ForeColor = ButtonDisabledForeground;
                    }
                    // The check also records the button, so its first call returns false and
                    // subscribes the handlers, and any later theming of the same button skips
                    // them.
                    if (!HasButtonEventsBeenAdded(ctrlButton))
                    {
                        ctrlButton.MouseEnter += WinFormButton_MouseEnter;
                        ctrlButton.MouseLeave += WinFormButton_MouseLeave;
                        ctrlButton.MouseDown += WinFormButton_MouseDown;
                        ctrlButton.MouseUp += WinFormButton_MouseUp;
                        ctrlButton.EnabledChanged += WinFormButton_EnabledChanged;
                    }
                }
                else if (newCtrl is TextBox ctrlTextBox)
                {
                    ctrlTextBox.BackColor = TextBoxBackgroundColor;
                    ctrlTextBox.ForeColor = TextColor;
                }
                else if (newCtrl is MaskedTextBox ctrlMaskedTextBox)
                {
                    ctrlMaskedTextBox.BackColor = TextBoxBackgroundColor;
                    ctrlMaskedTextBox.ForeColor = TextColor;
                }
                else if (newCtrl is RichTextBox ctrlRichTextBox)
                {
                    ctrlRichTextBox.BackColor = TextBoxBackgroundColor;
                    ctrlRichTextBox.ForeColor = TextColor;
                }
                else if (newCtrl is ComboBox ctrlComboBox)
                {
                    ctrlComboBox.BackColor = ComboBoxBackgroundColor;
                    ctrlComboBox.ForeColor = TextColor;
                    // Only non-editable styles, such as DropDownList or Simple, switch to flat; an
                    // editable DropDown keeps its current FlatStyle.
                    if (ctrlComboBox.DropDownStyle != ComboBoxStyle.DropDown)
                    {
                        ctrlComboBox.FlatStyle = FlatStyle.Flat;
                    }
                }
                else if (newCtrl is ListBox ctrlListBox)
                {
                    ctrlListBox.BackColor = TextBoxBackgroundColor;
                    ctrlListBox.ForeColor = TextColor;
                }
                else if (!(newCtrl is ListView) && !(newCtrl is VScrollBar) && !(newCtrl is HScrollBar))
                {
                    if (newCtrl is TreeView ctrlTree)
                    {
                        ctrlTree.BackColor = BackgroundColor;
                        ctrlTree.ForeColor = TextColor;
                    }
                    else
                    {
                        newCtrl.BackColor = BackgroundColor;
                    }
                }
            }

            // Recursion follows Controls, so nested containers are themed to any depth, and this
            // loop runs even when the parent's own styling was skipped by its tag.
            foreach (Control ctrl in newCtrl.Controls)
            {
                if (!((string)"DoNotThemeMe").Equals(ctrl.Tag))
                {
                    ThemeWinFormControl(ctrl);
                }
            }
        }

        

        /// <summary>
        /// Weak references let buttons that were disposed elsewhere be collected, and dead entries
        /// are removed during each lookup.
        /// </summary>
        private readonly List<WeakReference> _winFormButtonList = new List<WeakReference>();
        /// <summary>
        /// Scans the list under a lock, comparing by reference, and returns true if the button was
        /// already recorded. Otherwise it adds the button and returns false. Dead entries are
        /// collected into a separate list first, because removing items from _winFormButtonList
        /// inside its own foreach would throw.
        /// </summary>
        private bool HasButtonEventsBeenAdded(Button bt)
        {
            bool retValue = false;
            lock (_winFormButtonList)
            {
                List<WeakReference> remove = new List<WeakReference>();
                foreach (WeakReference w in _winFormButtonList)
                {
                    if (w.Target == null)
                    {
                        remove.Add(w);
                        continue;
                    }

                    if (w.Target == bt)
                    {
                        retValue = true;
                    }
                }

                foreach (var r in remove)
                {
                    _winFormButtonList.Remove(r);
                }

                if (!retValue)
                {
                    _winFormButtonList.Add(new WeakReference(bt));
                }
            }

            return retValue;
        }

        /// <summary>
        /// Images are read from the properties at event time, so hovering shows the image of
        /// whichever theme was set most recently.
        /// </summary>
        private void WinFormButton_MouseEnter(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                button.BackgroundImage = ButtonMouseOverBackgroundImage;
            }
        }

        private void WinFormButton_MouseLeave(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                button.BackgroundImage = ButtonNormalBackgroundImage;
            }
        }

        private void WinFormButton_MouseDown(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                button.BackgroundImage = ButtonMouseDownBackgroundImage;
            }
        }

        /// <summary>
        /// After release the normal image is shown, even while the pointer is still over the
        /// button, until the next MouseEnter.
        /// </summary>
        private void WinFormButton_MouseUp(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                button.BackgroundImage = ButtonNormalBackgroundImage;
            }
        }

        /// <summary>
        /// Keeps the enabled and disabled look in step with ThemeWinFormControl when Enabled
        /// changes after theming. A disabled button shows no image, so its BackColor shows, and it
        /// uses the dimmer text color.
        /// </summary>
        private void WinFormButton_EnabledChanged(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
            {
                return;
            }

            if (button.Enabled)
            {
                button.BackgroundImage = ButtonNormalBackgroundImage;
                button.ForeColor = TextColor;
            }
            else
            {
                button.BackgroundImage = null;
                button.ForeColor = ButtonDisabledForeground;
            }
        }

        /// <summary>
        /// Call this method when a form is about to be dispalyed by: form.ShowDialog()
        /// </summary>
        public void PreConfigureDialog(Control control)
        {
            // The root control's own Tag is checked only against "DoNotThemeMeButDoThemeChilds"; a
            // "DoNotThemeMe" tag on it is not checked here.
            ThemeWinFormControl(control);
        }
    }
}
