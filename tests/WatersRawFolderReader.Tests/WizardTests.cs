/*
 * Tests the import wizard through its WinForms controls, found by name, and the parameter objects
 * behind its pages. OpenFiles does not return until the wizard closes. A timer started beforehand
 * therefore runs each test's steps from inside the wizard's message loop. OpenFiles yields one
 * dictionary per chosen folder with its file name, identity tag and serialized parameters. The
 * later tests examine folders directly through ImportWizardParameters, AvailableProcessingOptions
 * and each page's IsRelevant and CanContinue. Choices saved by one wizard come back in the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WatersRawFolderReaderClient;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderClient;
using Xunit;

namespace WatersRawFolderReader.Tests
{
    /// <summary>
    /// The import wizard, its pages and the folder examination, driven as a person would.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// Single requires exactly one control of that name anywhere below root, else it throws.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        private static void Click(Control root, string button)
        {
            Find<Button>(root, button).PerformClick();
        }

        /// <summary>
        /// Opens the host's file choice and drives the wizard once it shows.
        /// </summary>
        private static List<IDictionary<string, object>> ChooseFiles(Action<Form> drive)
        {
            // An exception thrown inside the tick handler would not reach the test. It is kept
            // here, the wizard is closed so OpenFiles returns, and the exception is then rethrown
            // wrapped.
            Exception failure = null;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Stopping first keeps the tick from firing again while the steps run, because
                    // they may open further message loops.
                    timer.Stop();
                    var wizard = Application.OpenForms.OfType<ImportWizard>().Single();
                    try
                    {
                        drive(wizard);
                    }
                    catch (Exception x)
                    {
                        failure = x;
                        wizard.Close();
                    }
                };
                timer.Start();
                // Blocks until the wizard closes, either by the steps or by the handler after a
                // failure.
                var files = new LcmsReaderApi().OpenFiles(null).ToList();
                if (failure != null)
                {
                    throw new InvalidOperationException("The wizard could not be driven", failure);
                }
                return files;
            }
        }

        [Fact]
        public void WizardChoosesFoldersWithTheirCorrections()
        {
            // Cancelling returns no files.
            Assert.Empty(ChooseFiles(wizard => Click(wizard, "_cancelButton")));

            // Values read inside the wizard are kept here and checked after it closes.
            var nextWithoutFolders = true;
            var canRetry = false;
            string lockMassSubtitle = null;
            string summary = null;
            var files = ChooseFiles(wizard =>
            {
                // An empty folder path must leave Next disabled.
                Find<TextBox>(wizard, "_folderPathTextBox").Text = string.Empty;
                nextWithoutFolders = Find<Button>(wizard, "_nextButton").Enabled;
                Find<TextBox>(wizard, "_folderPathTextBox").Text = Path.GetDirectoryName(TestFolders.Sample);

                // A reader that fails to start keeps the page, and Next examines the same folders again.
                var serviceExecutable = WatersRawControl.ServiceExecutable;
                // The failed start opens one further form, which the dismiss timer closes so that
                // Click can return.
                WatersRawControl.ServiceExecutable = "missing.exe";
                var dismiss = new Timer { Interval = 100 };
                dismiss.Tick += (sender, e) =>
                {
                    dismiss.Stop();
                    Application.OpenForms.OfType<Form>().Single(f => !(f is ImportWizard)).Close();
                };
                dismiss.Start();
                try
                {
                    Click(wizard, "_nextButton");
                }
                finally
                {
                    WatersRawControl.ServiceExecutable = serviceExecutable;
                    dismiss.Dispose();
                }
                // After the failure the page can still continue. The real executable is back, so
                // the next Next examines the same folders again.
                canRetry = Find<SelectSampleFoldersPage>(wizard, "SelectSampleFoldersPage").CanContinue;
                Click(wizard, "_nextButton");
                lockMassSubtitle = Find<Label>(wizard, "_subtitleLabel").Text;
                Find<CheckBox>(wizard, "_useLockMassCheckBox").Checked = true;
                Find<NumericUpDown>(wizard, "_lockMassValue").Value = 785.8426m;
                Click(wizard, "_nextButton");
                Find<CheckBox>(wizard, "_applyCorrectionCheckBox").Checked = true;
                Click(wizard, "_nextButton");
                summary = Find<Label>(wizard, "_summaryLabel").Text;
                Click(wizard, "_finishButton");
            });

            Assert.False(nextWithoutFolders);
            Assert.True(canRetry);
            Assert.Equal("All of the selected samples contain lock mass data.", lockMassSubtitle);
            Assert.Contains("Lock mass m/z: 785.8426", summary);
            Assert.Contains("Dead-time correction: Yes", summary);
            var file = files.Single();
            Assert.Equal(TestFolders.Sample, file["fileName"]);
            // The tag is "." plus the hash code of a text naming the lock mass m/z and the three
            // dead-time values. With no correction the tag is empty.
            Assert.Equal("." + ".LM785.8426.dtc1800,7200,10000".GetHashCode(), file["identityTag"]);
            var parameters = new ProcessingParameters((byte[])file["parameters"]);
            Assert.True(parameters.LockMassCorrection.DoCorrection);
            Assert.Equal(785.8426, parameters.LockMassCorrection.ExpectedMz);
            Assert.True(parameters.DeadTimeCorrection.DoDeadTimeCorrection);
            Assert.Equal(7200, parameters.DeadTimeCorrection.Veff.Value);

            // The choices were saved and come back in the next wizard.
            Assert.True(new ImportWizardParameters().ApplyDeadTimeCorrection);

            // The saved folder path and choices fill the new wizard, so Next can be pressed at
            // once.
            var plain = ChooseFiles(wizard =>
            {
                Click(wizard, "_nextButton");
                Find<CheckBox>(wizard, "_useLockMassCheckBox").Checked = false;
                Click(wizard, "_nextButton");
                Find<CheckBox>(wizard, "_applyCorrectionCheckBox").Checked = false;
                Click(wizard, "_finishButton");
            });
            Assert.Equal(string.Empty, plain.Single()["identityTag"]);
        }

        [Fact]
        public void ExaminedFoldersDecidePagesAndFillParameterGaps()
        {
            // The partial folder has Lteff only. The adc folder has no instrument text and so
            // counts as ADC. The sample has all values and a lock mass.
            var partial = new DirectoryInfo(TestFolders.Write("Lteff\t1500\n", "TOF MS\n0.1 0 0 0 100:5\n"));
            var adc = new DirectoryInfo(TestFolders.Write(null, "TOF MS\n0.1 0 0 0 100:5\n"));
            var sample = new DirectoryInfo(TestFolders.Sample);
            var parameters = new ImportWizardParameters { UseLockMassCalibration = true, ApplyDeadTimeCorrection = true, Lteff = 1234, Veff = 5500, Resolution = 9000 };

            // Setting SelectedFolders examines each folder and builds the options read below.
            parameters.SelectedFolders = new[] { sample, partial, adc };

            var options = parameters.AvailableProcessingOptions;
            // Only the sample has lock mass data and the adc folder cannot be corrected, so both
            // read Some. The adc folder is not counted as missing Lteff, so that reads None. Only
            // partial lacks Veff, so that reads Some.
            Assert.Equal(Coverage.Some, options.DoFoldersHaveLockMassData);
            Assert.Equal(Coverage.Some, options.CanFoldersBeDeadTimeCorrected);
            Assert.Equal(Coverage.None, options.AreFoldersMissingLteff);
            Assert.Equal(Coverage.Some, options.AreFoldersMissingVeff);
            var lockMassPage = new LockMassCalibrationPage(parameters);
            Assert.True(lockMassPage.IsRelevant);
            Assert.StartsWith("Some of the selected samples", lockMassPage.Subtitle);

            // Values read from a folder win over the wizard's, so the sample keeps 1800. Partial
            // has no lock mass, so it gets no lock mass correction despite the choice. Its gaps
            // are filled from the wizard with Veff 5500 and Resolution 9000.
            var fromSample = parameters.GetProcessingParameters(sample);
            Assert.True(fromSample.LockMassCorrection.DoCorrection);
            Assert.Equal(1800, fromSample.DeadTimeCorrection.Lteff.Value);
            var fromPartial = parameters.GetProcessingParameters(partial);
            Assert.False(fromPartial.LockMassCorrection.DoCorrection);
            Assert.Equal(1500, fromPartial.DeadTimeCorrection.Lteff.Value);
            Assert.Equal(5500, fromPartial.DeadTimeCorrection.Veff.Value);
            Assert.Equal(9000, fromPartial.DeadTimeCorrection.Resolution.Value);
            Assert.False(parameters.GetProcessingParameters(adc).DeadTimeCorrection.DoDeadTimeCorrection);

            // The same folders again are not examined again.
            parameters.SelectedFolders = new[] { sample, partial, adc };
            // The same folders return the same options object rather than a new examination.
            Assert.Same(options, parameters.AvailableProcessingOptions);

            parameters.SelectedFolders = new[] { adc };
            // With only the ADC folder there is no lock mass and no correctable folder, so neither
            // page is shown.
            Assert.False(new LockMassCalibrationPage(parameters).IsRelevant);
            Assert.False(new DeadTimeCorrectionPage(parameters).IsRelevant);
        }

        [Fact]
        public void CoverageCountsTheFoldersThatMatch()
        {
            var options = new AvailableProcessingOptions();
            // With no folders every coverage reads None.
            Assert.Equal(Coverage.None, options.DoFoldersHaveLockMassData);

            var complete = new DeadTimeCorrectionFolderParameters();
            complete.Lteff.Value = 1;
            options.AddFolder(new DirectoryInfo("a.raw"), new WatersFolderPreviewInformation(complete, true));
            Assert.Equal(Coverage.All, options.DoFoldersHaveLockMassData);
            // a.raw has a lock mass and only Lteff, so it alone makes lock mass and missing Veff
            // read All.
            Assert.Equal(Coverage.All, options.AreFoldersMissingVeff);

            options.AddFolder(new DirectoryInfo("b.raw"), new WatersFolderPreviewInformation(new DeadTimeCorrectionFolderParameters { IsAdc = true }, false));
            Assert.Equal(Coverage.Some, options.DoFoldersHaveLockMassData);
            Assert.Equal(Coverage.Some, options.CanFoldersBeDeadTimeCorrected);
            Assert.Equal(Coverage.None, options.AreFoldersMissingLteff);
            // b.raw is ADC without a lock mass. It counts toward the total but never as missing a
            // value. Lteff therefore reads None, while Resolution, missing from a.raw only, reads
            // Some.
            Assert.Equal(Coverage.Some, options.AreFoldersMissingResolution);
        }

        [Fact]
        public void DeadTimePageAsksOnlyForMissingValues()
        {
            // The wizard values of 0 stand for values the user has not given.
            var parameters = new ImportWizardParameters { ApplyDeadTimeCorrection = true, Lteff = 0, Veff = 0, Resolution = 0 };
            // The folder supplies Veff and Resolution, so only the tube length is left to ask for.
            parameters.SelectedFolders = new[] { new DirectoryInfo(TestFolders.Write("Veff\t7200\nResolution\t10000\n", "TOF MS\n0.1 0 0 0 100:5\n")) };
            var page = new DeadTimeCorrectionPage(parameters);
            using (var form = new Form())
            {
                form.Controls.Add(page);
                form.Show();
                page.Activate(WizardDirection.Next);

                // Lteff is still 0, so the page cannot continue. The voltage panel is hidden
                // because the folder gives Veff.
                Assert.False(page.CanContinue);
                Assert.False(Find<Panel>(page, "_effectiveVoltagePanel").Visible);
                var tubeLength = Find<NumericUpDown>(page, "_effectiveTubeLengthValue");
                tubeLength.Value = 1500;
                Assert.True(page.CanContinue);
                tubeLength.Value = 0;
                Assert.False(page.CanContinue);
                var apply = Find<CheckBox>(page, "_applyCorrectionCheckBox");
                // Turning correction off lets the page continue whatever the values.
                apply.Checked = false;
                Assert.True(page.CanContinue);

                Find<NumericUpDown>(page, "_effectiveTubeLengthValue").Value = 1800;
                apply.Checked = true;
                Assert.True(page.CanContinue);
                // Deactivate accepts the Next step and writes the entered Lteff back to the
                // parameters.
                Assert.True(page.Deactivate(WizardDirection.Next));
                Assert.Equal(1800, parameters.Lteff);
            }
        }
    }
}
