/*
 * Runs a multi-page dialog over the pages added with AddPage and tracks the shown page by its
 * index, which stays -1 until OnLoad moves to the first relevant page. Back, Next and Finish first
 * ask the current page to Deactivate, and a false answer keeps that page shown. MoveTo steps over
 * pages whose IsRelevant is false, and UpdateButtons reruns whenever a page raises ValuesChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// A dialog that shows its pages in the order added, skipping those that are not relevant.
    /// Relevance is asked each time the wizard moves.
    /// </summary>
    public class ImportWizard : Form
    {
        private readonly List<IWizardPage> pages = new List<IWizardPage>();
        private int currentPage = -1;

        private Panel _headerPanel;
        private Label _titleLabel;
        private Label _subtitleLabel;
        private Panel _pagePanel;
        private Panel _buttonPanel;
        private Button _backButton;
        private Button _nextButton;
        private Button _finishButton;
        private Button _cancelButton;

        public ImportWizard()
        {
            InitializeComponent();
        }

        public void AddPage(IWizardPage page)
        {
            pages.Add(page);
            // Every page's ValuesChanged refreshes the buttons, but UpdateButtons reads only the
            // current page.
            page.ValuesChanged += (sender, e) => UpdateButtons();
        }

        /// <summary>
        /// Called once the page left with Finish has been deactivated.
        /// </summary>
        protected virtual void OnFinish()
        {
            DialogResult = DialogResult.OK;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            MoveTo(WizardDirection.Next);
        }

        private void MoveTo(WizardDirection direction)
        {
            var step = direction == WizardDirection.Next ? 1 : -1;
            var index = currentPage + step;
            // Relevance is read fresh on each move: with pages A, B and C, the current index at 0
            // and B not relevant, Next tests index 1, skips it and shows C at index 2.
            while (index >= 0 && index < pages.Count && !pages[index].IsRelevant)
            {
                index += step;
            }
            // When no relevant page lies in that direction, the shown page and currentPage stay as
            // they are.
            if (index < 0 || index >= pages.Count)
            {
                return;
            }

            var page = pages[index];
            currentPage = index;
            _pagePanel.Controls.Clear();
            page.PageControl.Dock = DockStyle.Fill;
            _pagePanel.Controls.Add(page.PageControl);
            page.Activate(direction);
            // Read after Activate, so a page may set its Title and Subtitle while activating.
            _titleLabel.Text = page.Title;
            _subtitleLabel.Text = page.Subtitle;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            var canContinue = currentPage >= 0 && pages[currentPage].CanContinue;
            _backButton.Enabled = currentPage > 0;
            _nextButton.Enabled = canContinue && currentPage < pages.Count - 1;
            // Finish needs only the current page's consent, so it can end the wizard from a middle
            // page; Next is also off on the last index.
            _finishButton.Enabled = canContinue;
        }

        private void BackButtonClick(object sender, EventArgs e)
        {
            if (pages[currentPage].Deactivate(WizardDirection.Back))
            {
                MoveTo(WizardDirection.Back);
            }
        }

        private void NextButtonClick(object sender, EventArgs e)
        {
            if (pages[currentPage].Deactivate(WizardDirection.Next))
            {
                MoveTo(WizardDirection.Next);
            }
        }

        private void FinishButtonClick(object sender, EventArgs e)
        {
            if (pages[currentPage].Deactivate(WizardDirection.Next))
            {
                OnFinish();
            }
        }

        private void InitializeComponent()
        {
            _headerPanel = new Panel();
            _titleLabel = new Label();
            _subtitleLabel = new Label();
            _pagePanel = new Panel();
            _buttonPanel = new Panel();
            _backButton = new Button();
            _nextButton = new Button();
            _finishButton = new Button();
            _cancelButton = new Button();
            _headerPanel.SuspendLayout();
            _buttonPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _headerPanel
            // 
            _headerPanel.BackColor = SystemColors.Window;
            _headerPanel.Controls.Add(_subtitleLabel);
            _headerPanel.Controls.Add(_titleLabel);
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Name = "_headerPanel";
            _headerPanel.Padding = new Padding(11, 8, 11, 0);
            _headerPanel.Size = new Size(484, 60);
            // 
            // _titleLabel
            // 
            _titleLabel.Dock = DockStyle.Top;
            _titleLabel.Font = new Font(Font, FontStyle.Bold);
            _titleLabel.Name = "_titleLabel";
            _titleLabel.Size = new Size(462, 18);
            // 
            // _subtitleLabel
            // 
            _subtitleLabel.Dock = DockStyle.Fill;
            _subtitleLabel.Name = "_subtitleLabel";
            _subtitleLabel.Padding = new Padding(11, 0, 0, 0);
            // 
            // _pagePanel
            // 
            _pagePanel.Dock = DockStyle.Fill;
            _pagePanel.Name = "_pagePanel";
            _pagePanel.Padding = new Padding(11);
            // 
            // _buttonPanel
            // 
            _buttonPanel.Controls.Add(_backButton);
            _buttonPanel.Controls.Add(_nextButton);
            _buttonPanel.Controls.Add(_finishButton);
            _buttonPanel.Controls.Add(_cancelButton);
            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.Name = "_buttonPanel";
            _buttonPanel.Size = new Size(484, 42);
            // 
            // _backButton
            // 
            _backButton.Location = new Point(153, 9);
            _backButton.Name = "_backButton";
            _backButton.Size = new Size(75, 23);
            _backButton.Text = "< &Back";
            _backButton.Click += BackButtonClick;
            // 
            // _nextButton
            // 
            _nextButton.Location = new Point(234, 9);
            _nextButton.Name = "_nextButton";
            _nextButton.Size = new Size(75, 23);
            _nextButton.Text = "&Next >";
            _nextButton.Click += NextButtonClick;
            // 
            // _finishButton
            // 
            _finishButton.Location = new Point(315, 9);
            _finishButton.Name = "_finishButton";
            _finishButton.Size = new Size(75, 23);
            _finishButton.Text = "&Finish";
            _finishButton.Click += FinishButtonClick;
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(396, 9);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Text = "Cancel";
            // 
            // ImportWizard
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _cancelButton;
            ClientSize = new Size(484, 398);
            Controls.Add(_pagePanel);
            Controls.Add(_buttonPanel);
            Controls.Add(_headerPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportWizard";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import Waters .raw folders";
            _headerPanel.ResumeLayout(false);
            _buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
