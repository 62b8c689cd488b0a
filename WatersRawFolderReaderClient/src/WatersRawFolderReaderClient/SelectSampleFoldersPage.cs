/*
 * Lets the user pick Waters raw sample folders and, when the wizard moves forward, hands the
 * selection to the shared import parameters while a progress panel shows how far the examination
 * has got. The folder selector counts a folder as a sample when it holds at least one file that
 * WatersRawControl.DataFiles matches. Each selection change raises ValuesChanged so the wizard can
 * ask CanContinue again. SelectedFolders is assigned while the page listens to the parameters'
 * ExaminedFolder event, and each event advances the bar by one step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using WcfRawDataReaderClient;
using WatersRawFolderReaderClient.Properties;

namespace WatersRawFolderReaderClient
{
    public class SelectSampleFoldersPage : UserControl, IWizardPage
    {
        private readonly ImportWizardParameters _parameters;
        /// <summary>
        /// True only while the selection is being assigned to the parameters, and CanContinue
        /// reports false during that window.
        /// </summary>
        private bool _examiningRawFolders;

        private IContainer components;
        private DataFolderSelector _folderSelector;
        private Panel _examinationPanel;
        private Label _examinationLabel;
        private ProgressBar _examinationProgressBar;

        public SelectSampleFoldersPage(ImportWizardParameters parameters)
        {
            InitializeComponent();

            _folderSelector.SetFolderExtension(Resources.WatersRawFolderExtension);
            // Starts at the folder that was recorded the last time the wizard moved forward from
            // this page (see Deactivate).
            _folderSelector.FolderPath = Settings.Default.WatersFolderLastLocation;
            _folderSelector.FolderSelectionChanged += FolderSelectorFolderSelectionChanged;
            _folderSelector.IsASampleFolder += FolderSelectorIsASampleFolder;
            _parameters = parameters;
        }

        private static void FolderSelectorIsASampleFolder(object sender, IsASampleFolderArgs e)
        {
            // A folder counts as a sample if it contains at least one file matching the data-file
            // pattern, so an empty folder or a folder of other files is not selectable as a
            // sample.
            e.IsASampleFolder = WatersRawControl.DataFiles(e.Folder).Any();
        }

        private void FolderSelectorFolderSelectionChanged(object sender, EventArgs e)
        {
            RaisePageValidated(EventArgs.Empty);
        }

        #region IWizardPage Members

        public UserControl PageControl { get { return this; } }

        public bool CanContinue
        {
            // Blocks Next while nothing is selected or while an examination is running.
            get { return _folderSelector.HasFoldersSelected && !_examiningRawFolders; }
        }

        public event EventHandler ValuesChanged;

        private void RaisePageValidated(EventArgs eventArgs)
        {
            EventHandler handler = ValuesChanged;
            if (handler != null)
                handler(this, eventArgs);
        }

        public bool IsRelevant
        {
            get
            {
                return true;
            }
        }

        public bool Deactivate(WizardDirection direction)
        {
            // Moving back returns true without recording the location or examining anything.
            if (Equals(direction, WizardDirection.Next)) // Wizard moving forward
            {
                try
                {
                    // The location is stored before examining, so it stays in the settings object
                    // even if the reader then fails to start.
                    Settings.Default.WatersFolderLastLocation = _folderSelector.FolderPath;
                    ExamineRawFolders();
                }
                catch (RemoteServerFaileToStartException)
                {
                    MessageBox.Show(
                        this, 
                        Resources.UnableToOpenWatersFolderReader,
                        Resources.FailedToReadFolders, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                    // Returning false keeps the wizard on this page after the user has seen the
                    // error.
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Implementation
        private void ExamineRawFolders()
        {
            _examinationProgressBar.Value = 0;
            // One step per selected sample, so the bar is full once every folder has reported.
            _examinationProgressBar.Maximum = _folderSelector.SelectedSamples.Count();
            UpdateProgressText();

            using (new ControlSwitcher(this, null, _examinationPanel))
            {
                // The handler is subscribed just before the assignment and removed in the finally
                // block. Otherwise a second Next would add another handler and step the bar twice
                // per folder.
                _parameters.ExaminedFolder += ExaminedRawFolder;
                _examiningRawFolders = true;
                try
                {
                    _parameters.SelectedFolders = _folderSelector.SelectedSamples;
                }
                finally
                {
                    _examiningRawFolders = false;
                    _parameters.ExaminedFolder -= ExaminedRawFolder;
                }
            }

        }

        private void ExaminedRawFolder(object sender, ExaminedFolderEventArgs e)
        {
            // Step is 1, so each examined folder adds exactly one to Value.
            _examinationProgressBar.PerformStep();
            // Force progress bar to redraw
            _examinationProgressBar.Invalidate(true);
            // Force label to redraw
            UpdateProgressText();
            // Invalidate only queues a repaint. Update paints the panel immediately, so the
            // progress becomes visible while this thread is still busy with the assignment.
            _examinationPanel.Update();
        }

        private void UpdateProgressText()
        {
            // Integer percentage. For example, Value 3 and Maximum 8 give 300 / 8 = 37, which
            // shows as "37% complete...".
            _examinationLabel.Text = string.Format(CultureInfo.CurrentCulture, "Examining folders: {0}% complete...", (_examinationProgressBar.Value * 100) / _examinationProgressBar.Maximum);
        }
        #endregion

        #region IWizardPage Members

        public void Activate(WizardDirection direction)
        {
            // Nothing to do
        }

        public string Title
        {
            get { return Resources.SelectFoldersPageTitle; }
        }

        public string Subtitle
        {
            get { return Resources.SelectFoldersPageSubtitle; }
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
        /// The examination panel is docked at the bottom and starts hidden, and the folder selector
        /// fills the rest of the page.
        /// </summary>
        private void InitializeComponent()
        {
            _examinationPanel = new Panel();
            _examinationLabel = new Label();
            _examinationProgressBar = new ProgressBar();
            _folderSelector = new DataFolderSelector();
            _examinationPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _examinationPanel
            // 
            _examinationPanel.Controls.Add(_examinationLabel);
            _examinationPanel.Controls.Add(_examinationProgressBar);
            _examinationPanel.Dock = DockStyle.Bottom;
            _examinationPanel.Location = new Point(0, 228);
            _examinationPanel.Name = "_examinationPanel";
            _examinationPanel.Size = new Size(462, 46);
            _examinationPanel.TabIndex = 1;
            _examinationPanel.Visible = false;
            // 
            // _examinationLabel
            // 
            _examinationLabel.AutoSize = true;
            _examinationLabel.Location = new Point(3, 7);
            _examinationLabel.Name = "_examinationLabel";
            _examinationLabel.Size = new Size(98, 13);
            _examinationLabel.TabIndex = 1;
            _examinationLabel.Text = "Examining folders...";
            // 
            // _examinationProgressBar
            // 
            _examinationProgressBar.Location = new Point(3, 23);
            _examinationProgressBar.Name = "_examinationProgressBar";
            _examinationProgressBar.Size = new Size(228, 17);
            _examinationProgressBar.Step = 1;
            _examinationProgressBar.Style = ProgressBarStyle.Continuous;
            _examinationProgressBar.TabIndex = 0;
            // 
            // _folderSelector
            // 
            _folderSelector.Dock = DockStyle.Fill;
            _folderSelector.Location = new Point(0, 0);
            _folderSelector.Name = "_folderSelector";
            _folderSelector.Size = new Size(462, 228);
            _folderSelector.TabIndex = 0;
            // 
            // SelectSampleFoldersPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(_folderSelector);
            Controls.Add(_examinationPanel);
            Name = "SelectSampleFoldersPage";
            Size = new Size(462, 274);
            _examinationPanel.ResumeLayout(false);
            _examinationPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
