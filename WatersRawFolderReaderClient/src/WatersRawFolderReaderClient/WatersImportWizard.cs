using WcfRawDataReaderClient;

namespace WatersRawFolderReaderClient
{
    /// <summary>
    /// The pages are shown in the order added, and all four share one parameters object. A change
    /// made on one page is seen by the later pages.
    /// </summary>
    public class WatersImportWizard : ImportWizard
    {
        private readonly ImportWizardParameters _parameters;

        public WatersImportWizard(ImportWizardParameters parameters)
        {
            _parameters = parameters;
            // Add a page to select the Waters Raw Data Folders (samples)
            AddPage(new SelectSampleFoldersPage(_parameters));
            // Add a page to show Lock Mass status/options
            AddPage(new LockMassCalibrationPage(_parameters));
            // Add a page to show Dead Time Correction status/options
            AddPage(new DeadTimeCorrectionPage(_parameters));
            // Add a page to show a summary of the import parameters
            AddPage(new SummaryPage(_parameters));
        }

        protected override void OnFinish()
        {
            base.OnFinish();
            // Settings are saved here, after the base finish handling. Nothing in this class saves
            // them on any other exit.
            _parameters.SaveSettings();
        }
    }
}
