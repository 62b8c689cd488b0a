// Stand-in for DACSERVERLib, the instrument vendor's COM raw-data access library, which cannot be
// had here. It keeps the COM interop shape that the service programs use (an interface per object
// with a CoClass) and has only the members they call. It reads a raw folder laid out as plain
// text, not the vendor's binary format:
//   _FUNC001.DAT, _FUNC002.DAT, ...: one file per function. Line 1 is the function type; each
//     further line is one scan, numbered from 1:
//     "retention-time-in-minutes continuum set-mass transport-rf mz:intensity mz:intensity ...".
//   _extern.inf: its whole text is the experiment text.
// A folder, function or scan that does not exist fails with a COMException.
namespace DACSERVERLib
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    [ComImport, Guid("fba0b19c-4eee-4bc3-98d3-f163b0fee871"), CoClass(typeof(DACFunctionInfoClass))]
    public interface DACFunctionInfo
    {
        int GetNumFunctions(string fileName);
        void GetFunctionInfo(string fileName, short functionNumber);
        string FunctionType { get; }
        int NumScans { get; }
    }

    [ComImport, Guid("eb562bf0-365e-47be-ad5f-72b643d02c04"), CoClass(typeof(DACExperimentInfoClass))]
    public interface DACExperimentInfo
    {
        void GetExperimentInfo(string fileName);
        string ExperimentText { get; }
    }

    [ComImport, Guid("58939fad-d908-4ab2-9a99-0f781def03b1"), CoClass(typeof(DACScanStatsClass))]
    public interface DACScanStats
    {
        void GetScanStats(string fileName, short functionNumber, short process, int scanNumber);
        double RetnTime { get; }
        int Continuum { get; }
    }

    [ComImport, Guid("5c56d3cd-09f5-44f5-92d3-d5bce6d38fd6"), CoClass(typeof(DACSpectrumClass))]
    public interface DACSpectrum
    {
        void GetSpectrum(string fileName, short functionNumber, short process, int scanNumber);
        object Masses { get; }
        object Intensities { get; }
    }

    [ComImport, Guid("d1a5f453-6ef4-471a-8d3d-27f1bd8b3e6a"), CoClass(typeof(DACExScanStatsClass))]
    public interface DACExScanStats
    {
        void GetExScanStats(string fileName, short functionNumber, short process, int scanNumber);
        float SetMass { get; }
        short TransportRF { get; }
    }

    public class DACFunctionInfoClass : DACFunctionInfo
    {
        public string FunctionType { get; private set; }

        public int NumScans { get; private set; }

        public int GetNumFunctions(string fileName)
        {
            return RawFolderText.Folder(fileName).GetFiles("_FUNC*.DAT").Length;
        }

        public void GetFunctionInfo(string fileName, short functionNumber)
        {
            var lines = RawFolderText.FunctionLines(fileName, functionNumber);
            FunctionType = lines[0].Trim();
            NumScans = lines.Length - 1;
        }
    }

    public class DACExperimentInfoClass : DACExperimentInfo
    {
        public string ExperimentText { get; private set; }

        public void GetExperimentInfo(string fileName)
        {
            var externInf = Path.Combine(RawFolderText.Folder(fileName).FullName, "_extern.inf");
            ExperimentText = File.Exists(externInf) ? File.ReadAllText(externInf) : null;
        }
    }

    public class DACScanStatsClass : DACScanStats
    {
        public double RetnTime { get; private set; }

        public int Continuum { get; private set; }

        public void GetScanStats(string fileName, short functionNumber, short process, int scanNumber)
        {
            var fields = RawFolderText.ScanFields(fileName, functionNumber, scanNumber);
            RetnTime = RawFolderText.Number(fields[0]);
            Continuum = int.Parse(fields[1], CultureInfo.InvariantCulture);
        }
    }

    public class DACSpectrumClass : DACSpectrum
    {
        private float[] masses = new float[0];
        private float[] intensities = new float[0];

        // A COM array property hands out a new array on every read.
        public object Masses { get { return masses.ToArray(); } }

        public object Intensities { get { return intensities.ToArray(); } }

        public void GetSpectrum(string fileName, short functionNumber, short process, int scanNumber)
        {
            var points = RawFolderText.ScanFields(fileName, functionNumber, scanNumber).Skip(4)
                .Select(p => p.Split(':')).ToArray();
            masses = points.Select(p => (float)RawFolderText.Number(p[0])).ToArray();
            intensities = points.Select(p => (float)RawFolderText.Number(p[1])).ToArray();
        }
    }

    public class DACExScanStatsClass : DACExScanStats
    {
        public float SetMass { get; private set; }

        public short TransportRF { get; private set; }

        public void GetExScanStats(string fileName, short functionNumber, short process, int scanNumber)
        {
            var fields = RawFolderText.ScanFields(fileName, functionNumber, scanNumber);
            SetMass = (float)RawFolderText.Number(fields[2]);
            TransportRF = short.Parse(fields[3], CultureInfo.InvariantCulture);
        }
    }

    internal static class RawFolderText
    {
        public static DirectoryInfo Folder(string fileName)
        {
            var folder = new DirectoryInfo(fileName);
            if (!folder.Exists)
            {
                throw new COMException("Raw folder not found: " + fileName);
            }
            return folder;
        }

        public static string[] FunctionLines(string fileName, short functionNumber)
        {
            var file = Path.Combine(Folder(fileName).FullName, string.Format(CultureInfo.InvariantCulture, "_FUNC{0:000}.DAT", functionNumber));
            if (!File.Exists(file))
            {
                throw new COMException("Function not found: " + functionNumber);
            }
            return File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
        }

        public static string[] ScanFields(string fileName, short functionNumber, int scanNumber)
        {
            var lines = FunctionLines(fileName, functionNumber);
            if (scanNumber < 1 || scanNumber >= lines.Length)
            {
                throw new COMException("Scan not found: " + scanNumber);
            }
            return lines[scanNumber].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
