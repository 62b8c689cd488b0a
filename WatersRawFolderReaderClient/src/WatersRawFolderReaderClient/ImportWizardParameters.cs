/*
 * Holds the import wizard's user choices and one ProcessingParameters entry per selected folder,
 * and merges the two on request. The constructor loads the choices from the user settings, the
 * wizard pages edit the properties, and SaveSettings writes them back. Assigning SelectedFolders
 * rebuilds the per-folder map and examines the folders. Each examination result fills that
 * folder's entry with what was found in the folder and is passed on through ExaminedFolder.
 * GetProcessingParameters then lays the user's choices over a folder's entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WatersRawFolderReaderClient.Properties;
using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderClient
{
    public class ImportWizardParameters
    {
        /// <summary>
        ///     Maps a path to the folder's parameters.
        /// </summary>
        private readonly Dictionary<FileSystemInfo, ProcessingParameters> _folderParameters =
            new Dictionary<FileSystemInfo, ProcessingParameters>();

        public ImportWizardParameters()
        {
            LoadSettings();
        }

        private void LoadSettings()
        {
            UseLockMassCalibration = Settings.Default.UseLockmassCorrection;
            LockMassValue = Settings.Default.LockMassValue;
            ApplyDeadTimeCorrection = Settings.Default.ApplyDeadTimeCorrection;
            Lteff = Settings.Default.Lteff;
            Veff = Settings.Default.Veff;
            Resolution = Settings.Default.Resolution;
        }

        public void SaveSettings()
        {
            Settings.Default.UseLockmassCorrection = UseLockMassCalibration;
            Settings.Default.LockMassValue = LockMassValue;
            Settings.Default.ApplyDeadTimeCorrection = ApplyDeadTimeCorrection;
            Settings.Default.Lteff = Lteff;
            Settings.Default.Veff = Veff;
            Settings.Default.Resolution = Resolution;
            Settings.Default.Save();
        }

        #region User Input

        public bool UseLockMassCalibration { get; set; }

        public decimal LockMassValue { get; set; }

        public bool ApplyDeadTimeCorrection { get; set; }

        public decimal Lteff { get; set; }

        public decimal Veff { get; set; }

        public decimal Resolution { get; set; }

        #endregion

        #region Computed Properties

        public AvailableProcessingOptions AvailableProcessingOptions { get; private set; }

        #endregion

        public IEnumerable<FileSystemInfo> SelectedFolders
        {
            get { return _folderParameters.Keys; }
            set
            {
                // We can avoid re-initialising if nothing has actually changed:
                if (value.SequenceEqual(SelectedFolders))
                    return;

                _folderParameters.Clear();
                foreach (var f in value)
                {
                    // Add throws ArgumentException if a folder appears twice in the value.
                    _folderParameters.Add(f, new ProcessingParameters(new DeadTimeCorrectionFolderParameters(), new LockMassCorrectionParameters()));
                }

                // Must run after the map is filled, because OnExaminedFolder only updates folders
                // already present as keys. A failed examination leaves no folders, so the same
                // folders are examined again on the next try.
                try
                {
                    ExamineFolders();
                }
                catch
                {
                    _folderParameters.Clear();
                    throw;
                }
            }
        }

        public ProcessingParameters GetProcessingParameters(FileSystemInfo folder)
        {
            // Throws KeyNotFoundException for a folder that is not among SelectedFolders.
            var parameters = _folderParameters[folder];

            var lockMass = parameters.LockMassCorrection;
            // DoCorrection was set from whether the folder has a lock mass function, so &= leaves
            // it true only if the folder has one and the user asked for calibration. For example,
            // a folder without one stays false even when UseLockMassCalibration is true.
            lockMass.DoCorrection &= UseLockMassCalibration;
            lockMass.ExpectedMz = (double)LockMassValue;

            var deadTime = parameters.DeadTimeCorrection;
            deadTime.UserHasRequestedDeadTimeCorrection = ApplyDeadTimeCorrection;
            // Values read from the folder's metadata in OnExaminedFolder are kept, and only unset
            // ones take the user's value. For example, metadata with Lteff 1750 and no Veff gives
            // Lteff 1750 and Veff from the Veff property, which is 5500 under the default setting.
            if (deadTime.DoDeadTimeCorrection)
            {
                if (!deadTime.Lteff.IsSet) deadTime.Lteff.Value = (double) Lteff;
                if (!deadTime.Veff.IsSet) deadTime.Veff.Value = (double) Veff;
                if (!deadTime.Resolution.IsSet) deadTime.Resolution.Value = (double) Resolution;
            }

            return parameters;
        }

        private void ExamineFolders()
        {
            // A new options object is built for each examination, so results from an earlier
            // selection are not carried over.
            AvailableProcessingOptions = new AvailableProcessingOptions();
            AvailableProcessingOptions.ExaminedFolder += OnExaminedFolder;

            AvailableProcessingOptions.ExamineFolders(SelectedFolders);

            AvailableProcessingOptions.ExaminedFolder -= OnExaminedFolder;
        }

        private void OnExaminedFolder(object sender, ExaminedFolderEventArgs eventArgs)
        {
            ProcessingParameters p;
            // Results for a folder missing from the map are not stored, but they are still
            // forwarded below.
            if (_folderParameters.TryGetValue(eventArgs.Folder, out p))
            {
                p.LockMassCorrection.DoCorrection = eventArgs.Information.HasALockMassFunction;

                // We don't check `IsEnabled` because the metadata will also pick up
                // the user's request to do dead time correction.
                // Users can disable functionality in the wizard via the `Enabled` property.
                var deadTime = eventArgs.Information.DeadTimeParameters;
                p.DeadTimeCorrection.IsAdc = deadTime.IsAdc;
                // Only values present in the metadata are copied. The rest stay unset, so
                // GetProcessingParameters fills them from the user's values.
                if (deadTime.Lteff.IsSet)
                    p.DeadTimeCorrection.Lteff.Value = deadTime.Lteff.Value;
                if (deadTime.Veff.IsSet)
                    p.DeadTimeCorrection.Veff.Value = deadTime.Veff.Value;
                if (deadTime.Resolution.IsSet)
                    p.DeadTimeCorrection.Resolution.Value = deadTime.Resolution.Value;
            }

            RaiseExaminedFolder(eventArgs);
        }

        public event EventHandler<ExaminedFolderEventArgs> ExaminedFolder;

        private void RaiseExaminedFolder(ExaminedFolderEventArgs eventArgs)
        {
            // Copying the delegate to a local stops a handler removed on another thread, between
            // the null check and the call, from causing a NullReferenceException.
            var handler = ExaminedFolder;
            if (handler != null) handler(this, eventArgs);
        }
    }
}
