/*
 * Gives the shared reader access to a whole raw folder through the DACSERVERLib COM classes. Each
 * property creates a fresh library object and queries it with the folder path. Function returns a
 * DacServer40Function for one function number, and CanFindLibraries lets a caller test whether
 * those classes can be created at all.
 */
using System.IO;
using DACSERVERLib;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService41
{
    public class DacServer41Run : IDataAccessRun
    {
        private readonly DirectoryInfo rawFolder;

        public DacServer41Run(DirectoryInfo rawFolder)
        {
            this.rawFolder = rawFolder;
        }

        /// <summary>
        /// Creating a COM object throws COMException when the class cannot be created, so one
        /// throwaway instance serves as the probe; other exception types still propagate.
        /// </summary>
        public static bool CanFindLibraries
        {
            get
            {
                try
                {
                    var unused = new DACSERVERLib.DACFunctionInfo();
                    return true;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    return false;
                }
            }
        }

        public int NumberOfFunctions
        {
            get
            {
                var functionInfo = new DACSERVERLib.DACFunctionInfo();
                return functionInfo.GetNumFunctions(rawFolder.FullName);
            }
        }

        public string ExperimentText
        {
            get
            {
                var experimentInfo = new DACSERVERLib.DACExperimentInfo();
                experimentInfo.GetExperimentInfo(rawFolder.FullName);

                return experimentInfo.ExperimentText;
            }
        }

        public IDataAccessFunction Function(short functionNumber)
        {
            return new DacServer40Function(rawFolder, functionNumber);
        }

        public string DiagnoseNoMsScansReason(System.Collections.Generic.IEnumerable<WatersFunction> failedFunctions)
        {
            return "";
        }
    }
}
