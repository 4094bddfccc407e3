/*
 * Picks a Matrix view for a rule and stores the view's IDMatrix as a GUID string. GetChoice loads
 * the matrix tree, preselects the stored view and, on OK, returns the IDMatrix of the chosen view.
 * GetDisplayString and ValidateSelectionExists resolve the same GUID through MatrixViews, where a
 * null result means the view is gone.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerMatrix : IPicker
    {
        private ConfigurationManager _configurationManager;
        private ImageList _imageList;

        /// <summary>
        /// Create a new PickerMatrix.
        /// </summary>
        public PickerMatrix(ConfigurationManager configurationManager, ImageList imageList)
        {
            _configurationManager = configurationManager;
            _imageList = imageList;
        }

        #region IPicker Members

        public string GetChoice(string selection)
        {
            using (DialogMatrix2 dialogMatrix = new DialogMatrix2())
            {
                MatrixTree myMatrixTree = dialogMatrix.MatrixTree;
                myMatrixTree.ImageList = _imageList;
                // The tree gets its image list and is loaded before SelectMatrixNode is called on
                // it.
                myMatrixTree.Load(_configurationManager, false);
                if (!string.IsNullOrEmpty(selection))
                {
                    // The stored GUID is used as the MatrixViews key; an unknown GUID gives null,
                    // and nothing is preselected.
                    MatrixView matrixView = _configurationManager.MatrixViews[new Guid(selection)];
                    if (matrixView != null)
                    {
                        myMatrixTree.SelectMatrixNode(matrixView);
                    }
                }
                if (dialogMatrix.ShowDialog() == DialogResult.OK)
                {
                    // Only a node tagged with a MatrixView changes the selection; OK with any
                    // other node or with nothing selected keeps the previous value.
                    if (dialogMatrix.MatrixTree.SelectedNodes.Count > 0 && dialogMatrix.MatrixTree.SelectedNodes[0].Tag is MatrixView)
                    {
                        // IDMatrix is the value stored, the same value this class later passes to
                        // MatrixViews.
                        selection = ((MatrixView)dialogMatrix.MatrixTree.SelectedNodes[0].Tag).IDMatrix.ToString();
                    }
                }
            }

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            string matrixViewName = string.Empty;
            // Requires a GUID string, because an empty selection makes the Guid constructor throw.
            // A deleted view shows the DeletedMatrix resource text.
            if (_configurationManager.MatrixViews[new Guid(selection)] != null)
            {
                matrixViewName = _configurationManager.MatrixViews[new Guid(selection)].Name;
            }
            else
            {
                matrixViewName = VideoOS.Administration.AddIn.Properties.Pickers.DeletedMatrix;
            }
            return matrixViewName;
        }

        public bool ValidateSelectionExists(string selection)
        {
            // True only when the stored GUID still maps to a Matrix view.
            return _configurationManager.MatrixViews[new Guid(selection)] != null;
        }
        #endregion
    }
}
