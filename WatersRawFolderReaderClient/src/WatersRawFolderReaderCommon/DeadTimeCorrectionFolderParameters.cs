/*
 * Gathers the dead-time correction settings for a raw folder: three optional instrument values
 * (Lteff, Veff, Resolution), an ADC flag and the user's request. The constructor that takes an
 * instrument source reads these values from its extern text stream. The parameterless constructor
 * leaves every value unset so that callers can fill them from elsewhere, such as a byte array or a
 * dictionary. Correction is applied only when the user asked for it and the instrument is not ADC.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;

namespace WatersRawFolderReaderCommon
{
    public class DeadTimeCorrectionFolderParameters
    {
        public DeadTimeCorrectionParameter<double> Lteff { get; private set; }
        public DeadTimeCorrectionParameter<double> Veff { get; private set; }
        public DeadTimeCorrectionParameter<double> Resolution { get; private set; }
        public bool IsAdc { get; set; }
        public bool UserHasRequestedDeadTimeCorrection { get; set; }

        public DeadTimeCorrectionFolderParameters()
        {
            Lteff = new DeadTimeCorrectionParameter<double>();
            Veff = new DeadTimeCorrectionParameter<double>();
            Resolution = new DeadTimeCorrectionParameter<double>();
        }

        public DeadTimeCorrectionFolderParameters(IDeadTimeInstrumentInformation rawFolder):this()
        {
            ReadExternInf(rawFolder);
            UserHasRequestedDeadTimeCorrection = rawFolder.UserHasRequestedDeadTimeCorrection;
        }

        public bool DoDeadTimeCorrection
        { 
            get { return !IsAdc && UserHasRequestedDeadTimeCorrection; }
        }

        /// <summary>
        /// Reading stops once all three values and the ADC flag are known, or when the stream ends.
        /// A missing stream counts as ADC, which turns correction off. Only the first line matching
        /// each prefix is used. The prefix match ignores case, but "WatersADC" must match exactly,
        /// because Contains compares ordinally.
        /// </summary>
        private void ReadExternInf(IDeadTimeInstrumentInformation rawFolder)
        {
            var extern_stream = rawFolder.CreateExternInfStream();
            if(extern_stream==null)
            {
                IsAdc = true;
                return;
            }
            using(extern_stream)
            using (var textStream = new StreamReader(extern_stream))
            {
                string line;
                while ((!Veff.IsSet || !Lteff.IsSet || !Resolution.IsSet || !IsAdc) && TryReadNextLine(out line, textStream))
                {
                    if (!Veff.IsSet && line.StartsWith("Veff", StringComparison.OrdinalIgnoreCase))
                    {
                        Veff.Value = ReadLastToken(line);
                    }
                    if (!Lteff.IsSet && line.StartsWith("Lteff", StringComparison.OrdinalIgnoreCase))
                    {
                        Lteff.Value = ReadLastToken(line);
                    }
                    if (!Resolution.IsSet && line.StartsWith("Resolution", StringComparison.OrdinalIgnoreCase))
                    {
                        Resolution.Value = ReadLastToken(line);
                    }
                    if (!IsAdc)
                    {
                        if (line.Contains("WatersADC"))
                            IsAdc = true;
                    }
                }
            }
        }

        /// <summary>
        /// Tab is the preferred separator; a line with no tab is split on spaces, so "Veff 1234.5"
        /// gives 1234.5.
        /// </summary>
        public static double ReadLastToken(string line)
        {
            char separator = '\t';
            if (!line.Contains("\t")) separator = ' ';
            return ReadLastToken(line, separator);
        }

        /// <summary>
        /// The last token is parsed with invariant culture, so the decimal mark is always '.'. A
        /// non-numeric last token throws FormatException, and so does the empty token left by a
        /// line that ends with the separator.
        /// </summary>
        public static double ReadLastToken(string line, char separator)
        {
            var tokens = line.Split(separator);
            return double.Parse(tokens.Last(), CultureInfo.InvariantCulture);
        }

        public static bool TryReadNextLine(out string line, TextReader reader)
        {
            line = reader.ReadLine();
            return !(line == null);
        }
    }

    /// <summary>
    /// A value that remembers whether it has ever been assigned. IsSet becomes true on any
    /// assignment, even of default(T), and nothing resets it.
    /// </summary>
    public class DeadTimeCorrectionParameter<T>
    {
        public bool IsSet { get; private set; }

        T parameterValue;
        public T Value
        {
            get { return parameterValue; }
            set { IsSet = true; parameterValue = value; }
        }
    }
}
