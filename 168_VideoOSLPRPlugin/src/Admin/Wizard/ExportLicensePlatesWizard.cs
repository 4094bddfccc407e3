/*
 * Runs a three-page wizard that exports a license plate list: choose a destination file and record
 * delimiter, run the export, then show completion. ExportLicensePlatesWizard holds an
 * ExportLicensePlatesWizardModel. On each page change it first copies the page being left into the
 * model, then copies the model into the page being entered. Only ChooseExportDestinationPage
 * writes back, and only it and ExportLicensePlatesPage read the file and delimiter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.LPR.Plugin.Admin.Wizard.WizardPages;
using Strings = VideoOS.LPR.ClientResources.ClientStrings;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    public class ExportLicensePlatesWizard : WizardHandler
    {
        /// <summary>
        /// Carries the destination file and delimiter from the destination page to the export page.
        /// </summary>
        internal class ExportLicensePlatesWizardModel
        {
            public FileInfo ExportFile { get; set; }
            public string RecordDelimiter { get; set; }
        }

        private readonly ExportLicensePlatesWizardModel _model;

        public ExportLicensePlatesWizard(Guid licensePlateListId, string listName, IEnumerable<LicensePlatePropertyDefinition> licensePlatePropertyDefinitions,
            ILicensePlateListManager licensePlateListManager)
            : base(Strings.ExportLicensePlatesWizard_Title)
        {
            // The comma is what the destination page shows on first entry, because
            // ModelToWizardPage fills the page before the user chooses. ExportFile starts null.
            _model = new ExportLicensePlatesWizardModel
            {
                RecordDelimiter = ",",
            };

            var wizardPages = new WizardPage[]
            {
                new ChooseExportDestinationPage(listName), 
                new ExportLicensePlatesPage(licensePlateListId, licensePlatePropertyDefinitions, licensePlateListManager), 
                new ExportLicensePlatesCompletePage(), 
            };

            SetWizardPages(wizardPages);
        }

        /// <summary>
        /// Saving before loading lets ExportLicensePlatesPage receive the file chosen on the page
        /// just left. A null side is skipped.
        /// </summary>
        public override void PageChanged(WizardPage oldWizardPage, WizardPage newWizardPage)
        {
            if (oldWizardPage != null)
            {
                WizardPageToModel(oldWizardPage, _model);
            }

            if (newWizardPage != null)
            {
                ModelToWizardPage(_model, newWizardPage);
            }
        }

        /// <summary>
        /// The export and complete pages contribute nothing to the model.
        /// </summary>
        private static void WizardPageToModel(WizardPage wizardPage, ExportLicensePlatesWizardModel model)
        {
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");
            if (model == null) throw new ArgumentNullException("model");

            {
                var selectFileWizardPage = wizardPage as ChooseExportDestinationPage;
                if (selectFileWizardPage != null)
                {
                    model.ExportFile = selectFileWizardPage.ExportFile;
                    model.RecordDelimiter = selectFileWizardPage.RecordDelimiter;
                }
            }

        }

        private static void ModelToWizardPage(ExportLicensePlatesWizardModel model, WizardPage wizardPage)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");

            {
                var selectFileWizardPage = wizardPage as ChooseExportDestinationPage;
                if (selectFileWizardPage != null)
                {
                    selectFileWizardPage.ExportFile = model.ExportFile;
                    selectFileWizardPage.RecordDelimiter = model.RecordDelimiter;
                }
            }

            {
                // The export page works from the values stored when the destination page was last
                // left.
                var exportLicensePlatesPage = wizardPage as ExportLicensePlatesPage;
                if (exportLicensePlatesPage != null)
                {
                    exportLicensePlatesPage.ExportFile = model.ExportFile;
                    exportLicensePlatesPage.RecordDelimiter = model.RecordDelimiter;
                }

            }

        }
    }
}
