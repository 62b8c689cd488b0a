/*
 * Wizard page where the user turns lock mass calibration on or off and enters the lock mass m/z,
 * kept in the shared ImportWizardParameters. Activate copies the stored choices into the controls,
 * the change handlers validate and raise ValuesChanged, and Deactivate writes the controls back
 * when moving forward.
 */
using System;
using System.Windows.Forms;
using WcfRawDataReaderClient;
using WatersRawFolderReaderClient.Properties;

namespace WatersRawFolderReaderClient
{
    public partial class LockMassCalibrationPage : UserControl, IWizardPage
    {
        private readonly ImportWizardParameters _parameters;

        public LockMassCalibrationPage(ImportWizardParameters parameters)
        {
            InitializeComponent();

            _parameters = parameters;
        }

        public UserControl PageControl
        {
            get { return this; }
        }

        public bool CanContinue
        {
            // Blocks continuing only while calibration is ticked and the m/z is zero. The box's
            // minimum is its default of 0 and its maximum is 9999.
            get { return !_useLockMassCheckBox.Checked || (_lockMassValue.Value > 0); }
        }

        public event EventHandler ValuesChanged;

        private void RaiseValuesChanged(EventArgs e)
        {
            var valuesChanged = ValuesChanged;
            if (valuesChanged != null) valuesChanged(this, e);
        }

        public bool IsRelevant
        {
            // Requires SelectedFolders to have been assigned first, because
            // AvailableProcessingOptions is created only while folders are examined. The page is
            // skipped when no folder has lock mass data.
            get { return _parameters.AvailableProcessingOptions.DoFoldersHaveLockMassData != Coverage.None; }
        }

        public bool Deactivate(WizardDirection direction)
        {
            // Move from this page to the next
            if (direction == WizardDirection.Next)
            {
                _parameters.UseLockMassCalibration = _useLockMassCheckBox.Checked;
                if (_useLockMassCheckBox.Checked)
                {
                    // With calibration off, the stored m/z keeps its previous value.
                    _parameters.LockMassValue = _lockMassValue.Value;
                }
            }

            return true;
        }

        public void Activate(WizardDirection direction)
        {
            // Joined from the previous page
            if (direction != WizardDirection.Next)
            {
                return;
            }

            _useLockMassCheckBox.Checked = _parameters.UseLockMassCalibration;
            // A stored value outside the box's 0 to 9999 range makes this throw
            // ArgumentOutOfRangeException.
            _lockMassValue.Value = _parameters.LockMassValue;
        }

        public string Title
        {
            get { return Resources.LockMassPageTitle; }
        }

        public string Subtitle
        {
            get
            {
                var allFolders = _parameters.AvailableProcessingOptions.DoFoldersHaveLockMassData == Coverage.All;
                if (allFolders)
                {
                    return Resources.LockMassPageSubtitleAll;
                }

                // Any coverage other than All gets this subtitle.
                return Resources.LockMassPageSubtitleSome;
            }
        }

        private void UseLockMass_CheckedChanged(object sender, EventArgs e)
        {
            _lockMassValue.Enabled = _useLockMassCheckBox.Checked;
            ValidateParameters();
            // Listeners use ValuesChanged to re-read CanContinue.
            RaiseValuesChanged(EventArgs.Empty);
        }

        private void lockMassValue_ValueChanged(object sender, EventArgs e)
        {
            ValidateParameters();
            RaiseValuesChanged(EventArgs.Empty);
        }

        private void ValidateParameters()
        {
            if (!CanContinue)
            {
                errorProvider.SetError(_lockMassValue, "You must specify the lockmass m/z");
            }
            else
            {
                errorProvider.SetError(_lockMassValue, null);
            }
        }
    }
}
