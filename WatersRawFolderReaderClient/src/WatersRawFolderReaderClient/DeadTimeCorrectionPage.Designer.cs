namespace WatersRawFolderReaderClient
{
    partial class DeadTimeCorrectionPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this._applyCorrectionCheckBox = new System.Windows.Forms.CheckBox();
            this._parametersPanel = new System.Windows.Forms.Panel();
            this._allInformationPresentLabel = new System.Windows.Forms.Label();
            this._resolutionPanel = new System.Windows.Forms.Panel();
            this._resolutionValue = new System.Windows.Forms.NumericUpDown();
            this._resolutionLabel = new System.Windows.Forms.Label();
            this._effectiveVoltagePanel = new System.Windows.Forms.Panel();
            this._effectiveVoltageValue = new System.Windows.Forms.NumericUpDown();
            this._effectiveVoltageLabel = new System.Windows.Forms.Label();
            this._effectiveTubeLengthPanel = new System.Windows.Forms.Panel();
            this._effectiveTubeLengthValue = new System.Windows.Forms.NumericUpDown();
            this._effectiveTubeLengthLabel = new System.Windows.Forms.Label();
            this._missingInformationLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            this._parametersPanel.SuspendLayout();
            this._resolutionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._resolutionValue)).BeginInit();
            this._effectiveVoltagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._effectiveVoltageValue)).BeginInit();
            this._effectiveTubeLengthPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._effectiveTubeLengthValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._applyCorrectionCheckBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(462, 17);
            this.panel1.TabIndex = 1;
            // 
            // _applyCorrectionCheckBox
            // 
            this._applyCorrectionCheckBox.AutoSize = true;
            this._applyCorrectionCheckBox.Dock = System.Windows.Forms.DockStyle.Left;
            this._applyCorrectionCheckBox.Location = new System.Drawing.Point(0, 0);
            this._applyCorrectionCheckBox.Name = "_applyCorrectionCheckBox";
            this._applyCorrectionCheckBox.Size = new System.Drawing.Size(250, 17);
            this._applyCorrectionCheckBox.TabIndex = 2;
            this._applyCorrectionCheckBox.Text = "Apply dead-time correction to my TDC ToF data";
            this._applyCorrectionCheckBox.UseVisualStyleBackColor = true;
            this._applyCorrectionCheckBox.CheckedChanged += new System.EventHandler(this._applyCorrectionCheckBox_CheckedChanged);
            // 
            // _parametersPanel
            // 
            this._parametersPanel.Controls.Add(this._allInformationPresentLabel);
            this._parametersPanel.Controls.Add(this._resolutionPanel);
            this._parametersPanel.Controls.Add(this._effectiveVoltagePanel);
            this._parametersPanel.Controls.Add(this._effectiveTubeLengthPanel);
            this._parametersPanel.Controls.Add(this._missingInformationLabel);
            this._parametersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._parametersPanel.Location = new System.Drawing.Point(0, 17);
            this._parametersPanel.Name = "_parametersPanel";
            this._parametersPanel.Padding = new System.Windows.Forms.Padding(17, 4, 0, 0);
            this._parametersPanel.Size = new System.Drawing.Size(462, 257);
            this._parametersPanel.TabIndex = 2;
            // 
            // _allInformationPresentLabel
            // 
            this._allInformationPresentLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._allInformationPresentLabel.Location = new System.Drawing.Point(17, 130);
            this._allInformationPresentLabel.Name = "_allInformationPresentLabel";
            this._allInformationPresentLabel.Size = new System.Drawing.Size(445, 36);
            this._allInformationPresentLabel.TabIndex = 4;
            this._allInformationPresentLabel.Text = "The parameters required for dead-time correction will be automatically extracted from your data.";
            this._allInformationPresentLabel.Visible = false;
            // 
            // _resolutionPanel
            // 
            this._resolutionPanel.Controls.Add(this._resolutionValue);
            this._resolutionPanel.Controls.Add(this._resolutionLabel);
            this._resolutionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._resolutionPanel.Location = new System.Drawing.Point(17, 100);
            this._resolutionPanel.Name = "_resolutionPanel";
            this._resolutionPanel.Size = new System.Drawing.Size(445, 30);
            this._resolutionPanel.TabIndex = 3;
            // 
            // _resolutionValue
            // 
            this._resolutionValue.DecimalPlaces = 4;
            this._resolutionValue.Location = new System.Drawing.Point(67, 6);
            this._resolutionValue.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this._resolutionValue.Name = "_resolutionValue";
            this._resolutionValue.Size = new System.Drawing.Size(85, 20);
            this._resolutionValue.TabIndex = 3;
            this._resolutionValue.ValueChanged += new System.EventHandler(this._applyCorrectionCheckBox_CheckedChanged);
            // 
            // _resolutionLabel
            // 
            this._resolutionLabel.AutoSize = true;
            this._resolutionLabel.Location = new System.Drawing.Point(0, 8);
            this._resolutionLabel.Name = "_resolutionLabel";
            this._resolutionLabel.Size = new System.Drawing.Size(60, 13);
            this._resolutionLabel.TabIndex = 2;
            this._resolutionLabel.Text = "Resolution:";
            // 
            // _effectiveVoltagePanel
            // 
            this._effectiveVoltagePanel.Controls.Add(this._effectiveVoltageValue);
            this._effectiveVoltagePanel.Controls.Add(this._effectiveVoltageLabel);
            this._effectiveVoltagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._effectiveVoltagePanel.Location = new System.Drawing.Point(17, 70);
            this._effectiveVoltagePanel.Name = "_effectiveVoltagePanel";
            this._effectiveVoltagePanel.Size = new System.Drawing.Size(445, 30);
            this._effectiveVoltagePanel.TabIndex = 2;
            // 
            // _effectiveVoltageValue
            // 
            this._effectiveVoltageValue.DecimalPlaces = 4;
            this._effectiveVoltageValue.Location = new System.Drawing.Point(67, 6);
            this._effectiveVoltageValue.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this._effectiveVoltageValue.Name = "_effectiveVoltageValue";
            this._effectiveVoltageValue.Size = new System.Drawing.Size(85, 20);
            this._effectiveVoltageValue.TabIndex = 3;
            this._effectiveVoltageValue.ValueChanged += new System.EventHandler(this._applyCorrectionCheckBox_CheckedChanged);
            // 
            // _effectiveVoltageLabel
            // 
            this._effectiveVoltageLabel.AutoSize = true;
            this._effectiveVoltageLabel.Location = new System.Drawing.Point(0, 8);
            this._effectiveVoltageLabel.Name = "_effectiveVoltageLabel";
            this._effectiveVoltageLabel.Size = new System.Drawing.Size(29, 13);
            this._effectiveVoltageLabel.TabIndex = 2;
            this._effectiveVoltageLabel.Text = "Veff:";
            // 
            // _effectiveTubeLengthPanel
            // 
            this._effectiveTubeLengthPanel.Controls.Add(this._effectiveTubeLengthValue);
            this._effectiveTubeLengthPanel.Controls.Add(this._effectiveTubeLengthLabel);
            this._effectiveTubeLengthPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._effectiveTubeLengthPanel.Location = new System.Drawing.Point(17, 40);
            this._effectiveTubeLengthPanel.Name = "_effectiveTubeLengthPanel";
            this._effectiveTubeLengthPanel.Size = new System.Drawing.Size(445, 30);
            this._effectiveTubeLengthPanel.TabIndex = 1;
            // 
            // _effectiveTubeLengthValue
            // 
            this._effectiveTubeLengthValue.DecimalPlaces = 4;
            this._effectiveTubeLengthValue.Location = new System.Drawing.Point(67, 3);
            this._effectiveTubeLengthValue.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this._effectiveTubeLengthValue.Name = "_effectiveTubeLengthValue";
            this._effectiveTubeLengthValue.Size = new System.Drawing.Size(85, 20);
            this._effectiveTubeLengthValue.TabIndex = 1;
            this._effectiveTubeLengthValue.ValueChanged += new System.EventHandler(this._applyCorrectionCheckBox_CheckedChanged);
            // 
            // _effectiveTubeLengthLabel
            // 
            this._effectiveTubeLengthLabel.AutoSize = true;
            this._effectiveTubeLengthLabel.Location = new System.Drawing.Point(0, 5);
            this._effectiveTubeLengthLabel.Name = "_effectiveTubeLengthLabel";
            this._effectiveTubeLengthLabel.Size = new System.Drawing.Size(31, 13);
            this._effectiveTubeLengthLabel.TabIndex = 0;
            this._effectiveTubeLengthLabel.Text = "Lteff:";
            // 
            // _missingInformationLabel
            // 
            this._missingInformationLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._missingInformationLabel.Location = new System.Drawing.Point(17, 4);
            this._missingInformationLabel.Name = "_missingInformationLabel";
            this._missingInformationLabel.Size = new System.Drawing.Size(445, 36);
            this._missingInformationLabel.TabIndex = 0;
            this._missingInformationLabel.Text = "One or more of your samples is missing information required to correct for dead-time. Please provide the information here:";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // DeadTimeCorrectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._parametersPanel);
            this.Controls.Add(this.panel1);
            this.Name = "DeadTimeCorrectionPage";
            this.Size = new System.Drawing.Size(462, 274);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this._parametersPanel.ResumeLayout(false);
            this._resolutionPanel.ResumeLayout(false);
            this._resolutionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._resolutionValue)).EndInit();
            this._effectiveVoltagePanel.ResumeLayout(false);
            this._effectiveVoltagePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._effectiveVoltageValue)).EndInit();
            this._effectiveTubeLengthPanel.ResumeLayout(false);
            this._effectiveTubeLengthPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._effectiveTubeLengthValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox _applyCorrectionCheckBox;
        private System.Windows.Forms.Panel _parametersPanel;
        private System.Windows.Forms.Panel _resolutionPanel;
        private System.Windows.Forms.Panel _effectiveVoltagePanel;
        private System.Windows.Forms.Panel _effectiveTubeLengthPanel;
        private System.Windows.Forms.Label _missingInformationLabel;
        private System.Windows.Forms.NumericUpDown _resolutionValue;
        private System.Windows.Forms.Label _resolutionLabel;
        private System.Windows.Forms.NumericUpDown _effectiveVoltageValue;
        private System.Windows.Forms.Label _effectiveVoltageLabel;
        private System.Windows.Forms.NumericUpDown _effectiveTubeLengthValue;
        private System.Windows.Forms.Label _effectiveTubeLengthLabel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label _allInformationPresentLabel;
    }
}
