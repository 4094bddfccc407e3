/*
 * Runs a four-page wizard that imports license plates into a list: choose a file and whether to
 * append, preview the data, run the import, then show completion. ImportLicensePlatesWizard holds
 * an ImportLicensePlatesWizardModel. On each page change it saves the page being left into the
 * model, then loads the model into the page being entered. Only ChooseImportFilePage writes back.
 * The preview page reads the file, and the import page reads both the file and the append flag.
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
    internal class ImportLicensePlatesWizard : WizardHandler
    {
        /// <summary>
        /// ImportFile starts null and Append starts true until ChooseImportFilePage is left for the
        /// first time.
        /// </summary>
        internal class ImportLicensePlatesWizardModel
        {
            public FileInfo ImportFile { get; set; }
            public bool Append { get; set; }
        }

        private readonly ImportLicensePlatesWizardModel _model;

        public ImportLicensePlatesWizard(Guid licensePlateListId, IList<LicensePlatePropertyDefinition> licensePlatePropertyDefinitions,
            ILicensePlateListManager licensePlateListManager)
            : base(Strings.ImportLicensePlatesWizard_Title)
        {
            // Append defaults to true, which is what the file page shows on first entry.
            _model = new ImportLicensePlatesWizardModel
            {
                Append = true,
            };

            var wizardPages = new WizardPage[]
            {
                new ChooseImportFilePage(), 
                new PreviewImportDataPage(licensePlatePropertyDefinitions), 
                new ImportLicensePlatesPage(licensePlateListId, licensePlatePropertyDefinitions, licensePlateListManager),  
                new ImportLicensePlatesCompletePage(), 
            };

            SetWizardPages(wizardPages);
        }

        /// <summary>
        /// Saving the old page before loading the new one lets the preview and import pages receive
        /// the file just chosen. A null side is skipped.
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
        /// Only the preview page returns true; the other three return false.
        /// </summary>
        public override bool SkipPageInBackwardNavigation(WizardPage wizardPage)
        {
            if(wizardPage is PreviewImportDataPage)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ChooseImportFilePage is the only page whose values are saved. The preview, import and
        /// complete pages write nothing back.
        /// </summary>
        private static void WizardPageToModel(WizardPage wizardPage, ImportLicensePlatesWizardModel model)
        {
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");
            if (model == null) throw new ArgumentNullException("model");

            {
                var selectFileWizardPage = wizardPage as ChooseImportFilePage;
                if (selectFileWizardPage != null)
                {
                    model.ImportFile = selectFileWizardPage.ImportFile;
                    model.Append = selectFileWizardPage.Append;
                }
            }

        }

        private static void ModelToWizardPage(ImportLicensePlatesWizardModel model, WizardPage wizardPage)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");

            {
                var selectFileWizardPage = wizardPage as ChooseImportFilePage;
                if (selectFileWizardPage != null)
                {
                    selectFileWizardPage.ImportFile = model.ImportFile;
                    selectFileWizardPage.Append = model.Append;
                }
            }

            {
                // The preview needs only the file, not the append choice.
                var previewPage = wizardPage as PreviewImportDataPage;
                if(previewPage != null)
                {
                    previewPage.ImportFile = model.ImportFile;
                }
            }

            {
				// The import page receives both the file and the append flag, as stored when the
				// file page was last left.
				var importLicensePlatesPage = wizardPage as ImportLicensePlatesPage;
				if (importLicensePlatesPage != null)
				{
					importLicensePlatesPage.ImportFile = model.ImportFile;
					importLicensePlatesPage.Append = model.Append;
				}

            }

        }
    }
}
