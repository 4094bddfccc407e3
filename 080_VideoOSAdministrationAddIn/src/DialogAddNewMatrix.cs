using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Adds a Matrix recipient through the Matrix info page, which validates its name, address and
    /// port and, having no view yet, adds a new one to the configuration on OK (MatrixView); the
    /// caller saves it. OK is refused while the page refuses the values.
    /// </summary>
    public class DialogAddNewMatrix : DialogPickerBase
    {
        public DialogAddNewMatrix()
        {
            UserControlMatrixInfo info = new UserControlMatrixInfo();
            SetContent(info, new Size(Math.Max(info.Width, 360), info.Height + 40));
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK)
                    return;
                MatrixViews matrixViews = StaticApp.App.ServerManager.OfflineConfigurationManager.MatrixViews;
                HashSet<Guid> before = new HashSet<Guid>(matrixViews.Values.Cast<MatrixView>().Select(m => m.ID));
                e.Cancel = !info.ValidateAndSave();
                if (!e.Cancel)
                    MatrixView = matrixViews.Values.Cast<MatrixView>().First(m => !before.Contains(m.ID));
            };
        }

        public MatrixView MatrixView { get; private set; }
    }
}
