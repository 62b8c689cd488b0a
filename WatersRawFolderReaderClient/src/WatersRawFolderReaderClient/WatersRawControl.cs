/*
 * Static entry points for importing Waters raw folders. ChooseFiles runs the import wizard and
 * turns each chosen folder into an imported-file dictionary that carries its serialized processing
 * parameters and a tag identifying the corrections applied. StartReader launches the
 * out-of-process reader service, which is located relative to this assembly. Streams opens a
 * folder's data files in name order. DataFiles defines which files count as data, and the folder
 * selection page uses the same test to recognise sample folders. Settings are upgraded from a
 * previous installation at most once per process, before the wizard opens.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using WcfRawDataReaderClient;
using WatersRawFolderReaderClient.Properties;
using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderClient
{
    public static class WatersRawControl
    {
        /// <summary>
        /// Path relative to this assembly's directory. It can be replaced through
        /// ServiceExecutable, and StartReader always uses the current value.
        /// </summary>
        static string serviceExecutable41 = @"WatersRawFolderReader\WatersRawFolderReaderService41.exe";
        /// <summary>
        /// Makes Upgrade do its work only on the first call in this process.
        /// </summary>
        static bool _hasUpgraded;

        /// <summary>
        /// Shows the user a dialog to choose which files should be imported.
        /// </summary>
        /// <returns>The chosen files which should be imported, or empty if none were chosen or the user
        /// cancelled the selection.</returns>
        public static IEnumerable<IDictionary<string, object>> ChooseFiles()
        {
            // Runs before the wizard is built, so the selection page reads the upgraded last
            // folder location.
            Upgrade();
            var wizardParams = new ImportWizardParameters();
            var wizard = new WatersImportWizard(wizardParams);
            if (DialogResult.OK == wizard.ShowDialog())
                return wizardParams.SelectedFolders.Select(folder => CreateImportedFile(folder, wizardParams));
            return Enumerable.Empty<IDictionary<string, object>>();
        }

        private static IDictionary<string, object> CreateImportedFile(FileSystemInfo folder, ImportWizardParameters wizardParameters)
        {
            var parameters = wizardParameters.GetProcessingParameters(folder);
            var lockMassParams = parameters.LockMassCorrection;
            var deadTimeParams = parameters.DeadTimeCorrection;
            var importIdentityTag = ImportProcessingTag(lockMassParams, deadTimeParams);
            return ImportExportHelper.ImportedFile(folder.FullName, importIdentityTag, parameters.Serialize());
        }

        /// <summary>
        /// Builds a text describing the active corrections and returns "." followed by that text's
        /// string hash code. This gives different correction settings different tags. With no
        /// correction active, the tag is an empty string.
        /// </summary>
        private static string ImportProcessingTag(LockMassCorrectionParameters lockMassParameters, DeadTimeCorrectionFolderParameters deadTimeParameters)
        {
            var tagBuilder = new StringBuilder();
            if (lockMassParameters.DoCorrection)
            {
                // For example, lock mass with ExpectedMz 556.2771 appends ".LM556.2771". The
                // invariant culture keeps the decimal point the same under every locale.
                tagBuilder.AppendFormat(CultureInfo.InvariantCulture, ".LM{0}", lockMassParameters.ExpectedMz);
            }
            if (deadTimeParameters.DoDeadTimeCorrection)
            {
                // Lteff, Veff and Resolution must all have values when dead-time correction is on,
                // because .Value on an empty nullable throws InvalidOperationException.
                tagBuilder.AppendFormat(CultureInfo.InvariantCulture, ".dtc{0},{1},{2}",
                    deadTimeParameters.Lteff.Value, deadTimeParameters.Veff.Value, deadTimeParameters.Resolution.Value);
            }
            string importProcessingTag = tagBuilder.ToString();
            if (importProcessingTag.Length > 0)
            {
                // The hash can be negative, so a tag may look like ".-1234567".
                importProcessingTag = "." + importProcessingTag.GetHashCode().ToString(CultureInfo.InvariantCulture);
            }
            return importProcessingTag;
        }

        public static string ReaderCommandLineArgument { get { return "reader"; } }

        public static string PreviewCommandLineArgument { get { return "preview"; } }

        public static ApplicationSideReader StartReader(string fileName, byte[] parameters, string readerCommandLineArgument)
        {
            return new ApplicationSideReader(fileName, parameters, ServicePath(serviceExecutable41), readerCommandLineArgument);
        }

        public static FileSystemInfo ServicePath(string serviceExecutable)
        {
            // The service is resolved next to the executing assembly, not against the current
            // working directory.
            Assembly assembly = Assembly.GetExecutingAssembly();
            string directoryName = Path.GetDirectoryName(assembly.Location);
            return new FileInfo(Path.Combine(directoryName, serviceExecutable));
        }

        public static string ServiceExecutable
        {
            get { return serviceExecutable41; }
            set { serviceExecutable41 = value; }
        }

        public static IEnumerable<Stream> Streams(string name)
        {
            try
            {
                // Files are found in alphabetic order.
                var folder = new DirectoryInfo(name);
                // GetFiles returns no guaranteed order, so the list is sorted by name, ignoring
                // case. For example, _func002.DAT sorts after _FUNC001.DAT.
                var files = DataFiles(folder).ToList();
                files.Sort((f1, f2) => StringComparer.OrdinalIgnoreCase.Compare(f1.Name, f2.Name));
                // Opening is deferred: each file is opened, read-only with shared read, only when
                // the result is enumerated. Errors from Open therefore surface at that point,
                // outside these catch blocks, and the caller owns and must dispose each stream.
                return files.Select(f => f.Open(FileMode.Open, FileAccess.Read, FileShare.Read)).Cast<Stream>();
            }
            catch (ArgumentException x) // folder has invalid characters in name
            {
                // Path and access errors from reading the folder are all rethrown as
                // InvalidOperationException, with the original exception kept as the inner
                // exception.
                throw new InvalidOperationException("Invalid folder name", x);
            }
            catch (NotSupportedException x)
            {
                throw new InvalidOperationException("Invalid folder name", x);
            }
            catch (System.Security.SecurityException x)
            {
                throw new InvalidOperationException("Cannot access folder", x);
            }
            catch (PathTooLongException x)
            {
                throw new InvalidOperationException("Path is too long", x);
            }
            catch (DirectoryNotFoundException x)
            {
                throw new InvalidOperationException(Resources.FolderDoesNotExist, x);
            }
        }

        public static IEnumerable<FileInfo> DataFiles(DirectoryInfo folder)
        {
            // Matches data files such as _FUNC001.DAT at the top level of the folder only.
            return folder.GetFiles("_FUNC*.DAT");
        }

        /// <summary>
        /// Upgrades the settings from a previous installation once. If the upgrade hits a
        /// configuration error, the current settings are used as they are.
        /// </summary>
        public static void Upgrade()
        {
            if (!_hasUpgraded)
            {
                // Set before the attempt, so a failed upgrade is not retried on a later call.
                _hasUpgraded = true;
                try
                {
                    Settings.Default.Upgrade();
                }
                catch (ConfigurationException)
                {
                    // hopefully already upgraded.
                }
                // Saves even when Upgrade threw, so the current settings are written as they are.
                Settings.Default.Save();
            }
        }

    }
}
