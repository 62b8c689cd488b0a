/*
 * Builds a plain-text summary of the import options held in an ImportWizardParameters object and
 * shows it in a label that fills the page. Activate rebuilds the text from the parameters' current
 * values: a sample count line, then a lock mass section and a dead-time section, with blank lines
 * between them. Each section shows n/a when its coverage is None, and otherwise Yes or No, with
 * any numbers shown to four decimal places. The page never holds the wizard back, since
 * CanContinue and Deactivate both return true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WcfRawDataReaderClient;
using WatersRawFolderReaderClient.Properties;

namespace WatersRawFolderReaderClient
{
    /// <summary>
    /// Last wizard page. It shows a read-only summary of the options collected on the earlier
    /// pages.
    /// </summary>
    public class SummaryPage : UserControl, IWizardPage
    {
        /// <summary>
        /// Set by the constructor and only read here. SelectedFolders and
        /// AvailableProcessingOptions must be filled before Activate runs, because
        /// UpdateSummaryText reads them.
        /// </summary>
        private readonly ImportWizardParameters _parameters;

        private IContainer components;
        private Label _introLabel;
        private Panel _summaryPanel;
        private Label _summaryLabel;

        public SummaryPage(ImportWizardParameters parameters)
        {
            InitializeComponent();
            _parameters = parameters;
        }

        #region IWizardPage Members
        public UserControl PageControl { get { return this; } }

        public bool CanContinue
        {
            get { return true; }
        }

        public event EventHandler ValuesChanged;

        /// <summary>
        /// Raised only from Activate, after the summary text has been rebuilt.
        /// </summary>
        private void RaiseValuesChanged(EventArgs e)
        {
            var handler = ValuesChanged;
            if (handler != null) handler(this, e);
        }

        public bool IsRelevant
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true for both directions, so leaving this page needs no check.
        /// </summary>
        public bool Deactivate(WizardDirection direction)
        {
            return true;
        }

        public void Activate(WizardDirection direction)
        {
            // Rebuilt on every activation, so going Back, changing an option and returning shows
            // the new values.
            UpdateSummaryText();
            RaiseValuesChanged(EventArgs.Empty);
        }

        private void UpdateSummaryText()
        {
            var builder = new StringBuilder();
            // Count enumerates SelectedFolders. If that is null, Enumerable.Count throws
            // ArgumentNullException.
            var sampleFolderCount = _parameters.SelectedFolders.Count();
            // The singular is used only for exactly one folder, so 0 gives "0 samples selected for
            // import." and 3 gives "3 samples selected for import.".
            builder.AppendLine(string.Format(CultureInfo.CurrentCulture, 
                "{0} {1} selected for import.", sampleFolderCount, sampleFolderCount == 1 ? "sample" : "samples"));
            builder.AppendLine();
            AppendLockMassSummary(builder);
            builder.AppendLine();
            AppendDeadTimeSummary(builder);
            // The label's text is replaced as a whole, so nothing from an earlier activation
            // remains.
            _summaryLabel.Text = builder.ToString();
        }

        private void AppendLockMassSummary(StringBuilder summaryBuilder)
        {
            summaryBuilder.Append("Lock mass calibration: ");
            // Only None is reported as n/a. Any other value reports the user's choice.
            if (_parameters.AvailableProcessingOptions.DoFoldersHaveLockMassData == Coverage.None)
            {
                summaryBuilder.AppendLine("n/a");
                return;

            }
            // F4 uses the current culture, so 556.2771 stays "556.2771" and 1.5 becomes "1.5000",
            // with a comma as the decimal separator in some locales.
            if (_parameters.UseLockMassCalibration)
            {
                summaryBuilder.AppendLine("Yes");
                summaryBuilder.AppendLine(
                    string.Format(CultureInfo.CurrentCulture, "    Lock mass m/z: {0:F4}", 
                    _parameters.LockMassValue));
            }
            else
            {
                summaryBuilder.AppendLine("No");
            }
        }

        private void AppendDeadTimeSummary(StringBuilder summaryBuilder)
        {
            summaryBuilder.Append("Dead-time correction: ");
            if (_parameters.AvailableProcessingOptions.CanFoldersBeDeadTimeCorrected ==
                Coverage.None)
            {
                summaryBuilder.AppendLine("n/a");
                return;
            }
            // When correction is on but all three AreFoldersMissing values are None, this section
            // shows only "Yes".
            if (_parameters.ApplyDeadTimeCorrection)
            {
                summaryBuilder.AppendLine("Yes");
                // Each dead-time value is listed only when its AreFoldersMissing* value is not
                // None.
                if (_parameters.AvailableProcessingOptions.AreFoldersMissingLteff != Coverage.None)
                {
                    summaryBuilder.AppendLine(
                    string.Format(CultureInfo.CurrentCulture, "    Lteff: {0:F4}",
                    _parameters.Lteff));
                }
                if (_parameters.AvailableProcessingOptions.AreFoldersMissingVeff != Coverage.None)
                {
                    summaryBuilder.AppendLine(
                    string.Format(CultureInfo.CurrentCulture, "    Veff: {0:F4}",
                    _parameters.Veff));
                }
                if (_parameters.AvailableProcessingOptions.AreFoldersMissingResolution != Coverage.None)
                {
                    summaryBuilder.AppendLine(
                    string.Format(CultureInfo.CurrentCulture, "    Resolution: {0:F4}",
                    _parameters.Resolution));
                }

            }
            else
            {
                summaryBuilder.AppendLine("No");
            }
        }

        public string Title
        {
            get { return Resources.SummaryPageTitle; }
        }

        public string Subtitle
        {
            get { return Resources.SummaryPageSubtitle; }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is added before the intro label. WinForms docks controls in reverse z-order,
        /// so the Top label takes its strip first and the Fill panel gets the space left over.
        /// </summary>
        private void InitializeComponent()
        {
            _introLabel = new Label();
            _summaryPanel = new Panel();
            _summaryLabel = new Label();
            _summaryPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _introLabel
            // 
            _introLabel.Dock = DockStyle.Top;
            _introLabel.Location = new Point(0, 0);
            _introLabel.Name = "_introLabel";
            _introLabel.Size = new Size(462, 23);
            _introLabel.TabIndex = 0;
            _introLabel.Text = "Your samples are ready to be imported. Please review the options below.";
            // 
            // _summaryPanel
            // 
            _summaryPanel.Controls.Add(_summaryLabel);
            _summaryPanel.Dock = DockStyle.Fill;
            _summaryPanel.Location = new Point(0, 23);
            _summaryPanel.Name = "_summaryPanel";
            _summaryPanel.Padding = new Padding(11, 0, 0, 0);
            _summaryPanel.Size = new Size(462, 251);
            _summaryPanel.TabIndex = 1;
            // 
            // _summaryLabel
            // 
            _summaryLabel.Dock = DockStyle.Fill;
            _summaryLabel.Location = new Point(11, 0);
            _summaryLabel.Name = "_summaryLabel";
            _summaryLabel.Size = new Size(451, 251);
            _summaryLabel.TabIndex = 2;
            _summaryLabel.Text = "{Summary}";
            // 
            // SummaryPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(_summaryPanel);
            Controls.Add(_introLabel);
            Name = "SummaryPage";
            Size = new Size(462, 274);
            _summaryPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
