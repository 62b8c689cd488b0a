/*
 * Serves a raw folder as a run. The function count and the experiment text are queried from the
 * folder on each property read, and functions are created on demand from the folder and a number.
 * A failure message is chosen by looking at the functions that failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService40
{
    public class DacServer40Run : IDataAccessRun
    {
        readonly DirectoryInfo rawFolder;

        public DacServer40Run(DirectoryInfo rawFolder)
        {
            this.rawFolder = rawFolder;
        }

        public int NumberOfFunctions
        {
            get
            {
                // A fresh info object is made on each read, so the count is queried again every
                // time and is never cached.
                var functionInfo = new DACSERVERLib.DACFunctionInfoClass();
                return functionInfo.GetNumFunctions(rawFolder.FullName);
            }
        }

        public string ExperimentText
        {
            get
            {
                var experimentInfo = new DACSERVERLib.DACExperimentInfoClass();
                experimentInfo.GetExperimentInfo(rawFolder.FullName);
                return experimentInfo.ExperimentText;
            }
        }

        public IDataAccessFunction Function(short functionNumber)
        {
            return new DacServer40Function(rawFolder, functionNumber);
        }

        public string DiagnoseNoMsScansReason(IEnumerable<WatersFunction> failedFunctions)
        {
            var noMsScansReason = String.Empty;
            // Only the first MS function is checked. If there is none, including on empty input,
            // the result stays the empty string.
            var firstMsFunction = failedFunctions.OfType<WatersMSFunction>().FirstOrDefault();
            if (firstMsFunction != null && firstMsFunction.ScanCount == 0)
            {
                noMsScansReason =
                    "You need to install MassLynx version 4.1 to read this data.";
            }
            return noMsScansReason;
        }
    }
}
