/*
 * Lets a user pick a folder and check which of its direct subfolders to use. FillSampleList
 * rebuilds the list from the path: a subfolder is listed, already checked, only when its name ends
 * with the set extension, compared without case (with ".raw", "A1.RAW" matches), and the
 * IsASampleFolder subscribers accept it. The list is built on load and again after every later
 * path change, whether typed or browsed, and FolderSelectionChanged follows each rebuild and each
 * check change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// A folder path with a Browse button, and a checked list of the sample folders directly
    /// inside it. The list is filled when the control is first shown and again whenever the path
    /// changes.
    /// </summary>
    public class DataFolderSelector : UserControl
    {
        private string folderExtension = string.Empty;
        /// <summary>
        /// False until OnLoad, so path changes made before the control is shown do not scan the
        /// disk; OnLoad fills the list once instead.
        /// </summary>
        private bool loaded;

        private Panel _pathPanel;
        private Label _pathLabel;
        private TextBox _folderPathTextBox;
        private Button _browseButton;
        private CheckedListBox _samplesList;

        public DataFolderSelector()
        {
            InitializeComponent();
        }

        public event EventHandler<IsASampleFolderArgs> IsASampleFolder;

        public event EventHandler FolderSelectionChanged;

        public string FolderPath
        {
            get { return _folderPathTextBox.Text; }
            set { _folderPathTextBox.Text = value; }
        }

        public bool HasFoldersSelected
        {
            get { return _samplesList.CheckedItems.Count > 0; }
        }

        /// <summary>
        /// The checked folders in list order; the same instances until the list is filled again.
        /// </summary>
        public IEnumerable<DirectoryInfo> SelectedSamples
        {
            // ToArray takes a snapshot, so checking or unchecking items later does not change a
            // sequence already handed out.
            get { return _samplesList.CheckedItems.Cast<DirectoryInfo>().ToArray(); }
        }

        /// <summary>
        /// Takes effect at the next fill; the list already shown is not rebuilt.
        /// </summary>
        public void SetFolderExtension(string extension)
        {
            folderExtension = extension;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            loaded = true;
            FillSampleList();
        }

        private void FillSampleList()
        {
            // Cleared first, so a path that no longer exists leaves an empty list rather than the
            // old folders.
            _samplesList.Items.Clear();
            if (Directory.Exists(FolderPath))
            {
                foreach (var folder in new DirectoryInfo(FolderPath).GetDirectories())
                {
                    if (folder.Name.EndsWith(folderExtension, StringComparison.OrdinalIgnoreCase) && AskIsASampleFolder(folder))
                    {
                        _samplesList.Items.Add(folder, true);
                    }
                }
            }
            // Raised even when the list ends up empty, so listeners see HasFoldersSelected turn
            // false.
            RaiseFolderSelectionChanged();
        }

        /// <summary>
        /// Every subscriber gets the same args, so the value the last one leaves is the answer;
        /// with no subscriber, the args' initial value decides.
        /// </summary>
        private bool AskIsASampleFolder(DirectoryInfo folder)
        {
            var args = new IsASampleFolderArgs(folder);
            var handler = IsASampleFolder;
            if (handler != null)
            {
                handler(this, args);
            }
            return args.IsASampleFolder;
        }

        private void RaiseFolderSelectionChanged()
        {
            var handler = FolderSelectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FolderPathTextBoxTextChanged(object sender, EventArgs e)
        {
            if (loaded)
            {
                FillSampleList();
            }
        }

        private void SamplesListItemCheck(object sender, ItemCheckEventArgs e)
        {
            // The check state changes after this event, so the change is told once it has.
            BeginInvoke((Action)RaiseFolderSelectionChanged);
        }

        private void BrowseButtonClick(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = FolderPath })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FolderPath = dialog.SelectedPath;
                }
            }
        }

        private void InitializeComponent()
        {
            _pathPanel = new Panel();
            _pathLabel = new Label();
            _folderPathTextBox = new TextBox();
            _browseButton = new Button();
            _samplesList = new CheckedListBox();
            _pathPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _pathPanel
            // 
            _pathPanel.Controls.Add(_folderPathTextBox);
            _pathPanel.Controls.Add(_browseButton);
            _pathPanel.Controls.Add(_pathLabel);
            _pathPanel.Dock = DockStyle.Top;
            _pathPanel.Name = "_pathPanel";
            _pathPanel.Size = new Size(462, 30);
            // 
            // _pathLabel
            // 
            _pathLabel.AutoSize = true;
            _pathLabel.Location = new Point(0, 6);
            _pathLabel.Name = "_pathLabel";
            _pathLabel.Text = "Folder:";
            // 
            // _folderPathTextBox
            // 
            _folderPathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _folderPathTextBox.Location = new Point(48, 3);
            _folderPathTextBox.Name = "_folderPathTextBox";
            _folderPathTextBox.Size = new Size(330, 20);
            _folderPathTextBox.TextChanged += FolderPathTextBoxTextChanged;
            // 
            // _browseButton
            // 
            _browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _browseButton.Location = new Point(384, 2);
            _browseButton.Name = "_browseButton";
            _browseButton.Size = new Size(75, 23);
            _browseButton.Text = "Browse...";
            _browseButton.Click += BrowseButtonClick;
            // 
            // _samplesList
            // 
            _samplesList.CheckOnClick = true;
            _samplesList.DisplayMember = "Name";
            _samplesList.Dock = DockStyle.Fill;
            _samplesList.IntegralHeight = false;
            _samplesList.Name = "_samplesList";
            _samplesList.ItemCheck += SamplesListItemCheck;
            // 
            // DataFolderSelector
            // 
            Controls.Add(_samplesList);
            Controls.Add(_pathPanel);
            Name = "DataFolderSelector";
            Size = new Size(462, 228);
            _pathPanel.ResumeLayout(false);
            _pathPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
