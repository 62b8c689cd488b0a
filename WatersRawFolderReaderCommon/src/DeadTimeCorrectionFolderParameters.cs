/*
 * Reads dead-time correction settings from the stream returned by CreateExternInfStream and
 * decides whether the correction applies. The folder constructor first builds three unset holders.
 * It then scans the stream line by line, filling Lteff, Veff and Resolution from the last token of
 * the first line that starts with each name. It flags IsAdc when a line contains "WatersADC" or
 * when there is no stream. DoDeadTimeCorrection combines that flag with the user's request.
 */
namespace WatersRawFolderReaderCommon
{
    using System;
    using System.Globalization;
    using System.IO;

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

        public DeadTimeCorrectionFolderParameters(IDeadTimeInstrumentInformation rawFolder)
            : this()
        {
            // The chained parameterless constructor must run first so the three holders exist
            // before ReadExternInf assigns their values.
            this.ReadExternInf(rawFolder);
            UserHasRequestedDeadTimeCorrection = rawFolder.UserHasRequestedDeadTimeCorrection;
        }

        public bool DoDeadTimeCorrection
        {
            get
            {
                // ADC data is never corrected, whatever the user asked.
                return !IsAdc && UserHasRequestedDeadTimeCorrection;
            }
        }

        private void ReadExternInf(IDeadTimeInstrumentInformation rawFolder)
        {
            using (var externInf = rawFolder.CreateExternInfStream())
            {
                if (externInf == null)
                {
                    // A missing stream counts as ADC, which turns correction off.
                    IsAdc = true;
                    return;
                }

                using (var reader = new StreamReader(externInf))
                {
                    string line;
                    // Stops early once all three values are known and an ADC line has been seen;
                    // otherwise reads to the end of the stream.
                    while ((!Veff.IsSet || !Lteff.IsSet || !Resolution.IsSet || !IsAdc) && TryReadNextLine(out line, reader))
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

                        // Case-sensitive match, unlike the case-insensitive prefix checks above.
                        if (!IsAdc && line.Contains("WatersADC"))
                        {
                            IsAdc = true;
                        }
                    }
                }
            }
        }

        public static double ReadLastToken(string line)
        {
            // Splits on tabs if the line has any, else on spaces, and parses the last piece with
            // invariant culture: "Veff\t7200.5" gives 7200.5 and "Lteff 1800" gives 1800. A line
            // with neither separator is parsed whole, and a non-numeric last piece makes
            // double.Parse throw.
            char separator = '\t';
            if (!line.Contains("\t"))
            {
                separator = ' ';
            }

            var tokens = line.Split(separator);
            return double.Parse(tokens[tokens.Length - 1], CultureInfo.InvariantCulture);
        }

        public static double ReadLastToken(string line, char separator)
        {
            var tokens = line.Split(separator);
            return double.Parse(tokens[tokens.Length - 1], CultureInfo.InvariantCulture);
        }

        public static bool TryReadNextLine(out string line, TextReader reader)
        {
            line = reader.ReadLine();
            return line != null;
        }
    }
}
