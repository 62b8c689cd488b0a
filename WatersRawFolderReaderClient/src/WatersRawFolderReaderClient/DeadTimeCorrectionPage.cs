/*
 * Wizard page that lets the user turn on dead-time correction and enter the Lteff, Veff and
 * resolution values that some folders lack. Activate copies stored parameters into the controls,
 * picks which inputs to show from folder coverage, then validates; Deactivate copies them back
 * when moving forward. The checkbox and all three numeric inputs share one change handler, which
 * re-enables, revalidates and raises ValuesChanged so the wizard can re-query CanContinue.
 * Validation results live only in the error provider, which CanContinue reads.
 */
using System;
using System.Windows.Forms;
using WatersRawFolderReaderClient.Properties;
using WcfRawDataReaderClient;

namespace WatersRawFolderReaderClient
{
    public partial class DeadTimeCorrectionPage : UserControl, IWizardPage
    {
        private readonly ImportWizardParameters _parameters;


        public DeadTimeCorrectionPage(ImportWizardParameters parameters)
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
            get
            {
                // With correction off no value is needed, so the page never blocks.
                if (!_applyCorrectionCheckBox.Checked)
                    return true;
                return string.IsNullOrEmpty(errorProvider.GetError(_effectiveTubeLengthValue))
                       && string.IsNullOrEmpty(errorProvider.GetError(_effectiveVoltageValue))
                       && string.IsNullOrEmpty(errorProvider.GetError(_resolutionValue));

            }
        }

        public event System.EventHandler ValuesChanged;
        private void RaiseValuesChanged(System.EventArgs e)
        {
            var handler = ValuesChanged;
            if (handler != null)
                handler(this, e);
        }

        public bool IsRelevant
        {
            // The page is offered only when at least one examined folder is not ADC.
            get { return _parameters.AvailableProcessingOptions.CanFoldersBeDeadTimeCorrected != Coverage.None; }
        }

        public bool Deactivate(WizardDirection direction)
        {
            if (direction == WizardDirection.Next)
            {
                // Values are saved even for hidden panels, so unused entries keep whatever the
                // controls held.
                _parameters.ApplyDeadTimeCorrection = _applyCorrectionCheckBox.Checked;
                _parameters.Lteff = _effectiveTubeLengthValue.Value;
                _parameters.Veff = _effectiveVoltageValue.Value;
                _parameters.Resolution = _resolutionValue.Value;
            }
            return true;
        }

        public void Activate(WizardDirection direction)
        {
            // Returning from a later page keeps the controls as the user left them instead of
            // reloading stored parameters.
            if (direction != WizardDirection.Next)
                return;

            // Assigning Checked or Value raises the shared change handler when the value differs,
            // so validation may already run here with the old panel visibility.
            _applyCorrectionCheckBox.Checked = _parameters.ApplyDeadTimeCorrection;

            // NumericUpDown throws if the stored value lies outside 0 to 100000, the range the
            // designer sets.
            _effectiveTubeLengthValue.Value = _parameters.Lteff;
            _effectiveVoltageValue.Value = _parameters.Veff;
            _resolutionValue.Value = _parameters.Resolution;

            // Visibility must be set before validation, because ValidateParameters skips values
            // whose panel is hidden.
            ShowMissingParameters();
            EnableParameterEntry();
            ValidateParameters();
            RaiseValuesChanged(System.EventArgs.Empty);
        }

        private void ValidateParameters()
        {
            // Clearing all errors here is what lets CanContinue pass once correction is turned
            // off.
            if (!_applyCorrectionCheckBox.Checked)
            {
                errorProvider.SetError(_effectiveTubeLengthValue, null);
                errorProvider.SetError(_effectiveVoltageValue, null);
                errorProvider.SetError(_resolutionValue, null);
                return;
            }
            // Example: Lteff left at 0 with its panel shown sets an error, so CanContinue returns
            // false until a positive value is entered.
            if (_effectiveTubeLengthPanel.Visible && (_effectiveTubeLengthValue.Value <= 0))
                errorProvider.SetError(_effectiveTubeLengthValue, "Please enter a valid value for Lteff (effective length of the flight tube)");
            else
                errorProvider.SetError(_effectiveTubeLengthValue, null);

            if (_effectiveVoltagePanel.Visible && (_effectiveVoltageValue.Value <= 0))
                errorProvider.SetError(_effectiveVoltageValue, "Please enter a valid value for Veff (effective voltage)");
            else
                errorProvider.SetError(_effectiveVoltageValue, null);

            if (_resolutionPanel.Visible && (_resolutionValue.Value <= 0))
                errorProvider.SetError(_resolutionValue, "Please enter a valid value for resolution");
            else
                errorProvider.SetError(_resolutionValue, null);
        }

        private void ShowMissingParameters()
        {
            var options = _parameters.AvailableProcessingOptions;
            _effectiveTubeLengthPanel.Visible = options.AreFoldersMissingLteff != Coverage.None;
            _effectiveVoltagePanel.Visible = options.AreFoldersMissingVeff != Coverage.None;
            _resolutionPanel.Visible = options.AreFoldersMissingResolution != Coverage.None;

            // Exactly one of the two explanatory labels is shown: the missing-information prompt
            // if any input is visible, otherwise the automatic-extraction note.
            var anyMissing = _effectiveTubeLengthPanel.Visible
                             || _effectiveVoltagePanel.Visible
                             || _resolutionPanel.Visible;
            _missingInformationLabel.Visible = anyMissing;
            _allInformationPresentLabel.Visible = !anyMissing;
        }

        private void EnableParameterEntry()
        {
            var inputEnabled = _applyCorrectionCheckBox.Checked;
            _effectiveTubeLengthPanel.Enabled = inputEnabled;
            _effectiveVoltagePanel.Enabled = inputEnabled;
            _resolutionPanel.Enabled = inputEnabled;
        }

        public string Title
        {
            get { return Resources.DeadTimePageTitle; }
        }

        public string Subtitle
        {
            get { return Resources.DeadTimePageSubtitle; }
        }

        private void _applyCorrectionCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableParameterEntry();
            ValidateParameters();
            RaiseValuesChanged(System.EventArgs.Empty);
        }

    }
}
