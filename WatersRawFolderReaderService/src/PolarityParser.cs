/*
 * Reads a text description of an acquisition from a stream factory, splits it into sections
 * separated by blank lines, and derives ionization polarity from them. The experiment-wide
 * polarity comes from the section headed Experimental Instrument Parameters. A function's polarity
 * comes from that function's own section and falls back to the experiment value when no polarity
 * can be read there. A missing file leaves no sections, so every lookup reports unknown polarity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class PolarityParser
    {
        private readonly List<List<string>> sections = new List<List<string>>();
        private readonly IonizationPolarity experimentPolarity;

        /// <summary>
        /// Only FileNotFoundException is swallowed; other I/O errors propagate to the caller.
        /// </summary>
        public PolarityParser(Func<Stream> externDotInf)
        {
            try
            {
                using (var inf = externDotInf())
                using (var sreader = new StreamReader(inf))
                {
                    string line;
                    var section = new List<string>();
                    // The loop runs once more at end of stream, when ReadLine returns null, so the
                    // last section is kept even without a trailing blank line.
                    do
                    {
                        line = sreader.ReadLine();
                        if (string.IsNullOrEmpty(line) || line.Trim().Length == 0)
                        {
                            if (section.Count > 0)
                            {
                                sections.Add(section);
                                section = new List<string>();
                            }
                        }
                        else
                        {
                            section.Add(line);
                        }
                    } while (line != null);
                }
            }
            catch (FileNotFoundException)
            {
            }
            experimentPolarity = ExperimentPolarity();
        }

        public IonizationPolarity FunctionPolarity(int functionNumber)
        {
            var result = IonizationPolarity.UnknownIonizationPolarity;
            var functionParameter = string.Format(CultureInfo.InvariantCulture, "Function {0}", functionNumber);
            // First looks for a section whose heading line contains both Function Parameters and
            // Function N, then for one whose heading contains Function N followed by a colon; the
            // first match in file order wins.
            var polaritySection = FindSection("Function Parameters", functionParameter) ?? FindSection(functionParameter + ":");
            if (polaritySection != null)
                result = ParsePolarityLine(polaritySection, experimentPolarity);
            return result;
        }

        private IonizationPolarity ExperimentPolarity()
        {
            var result = IonizationPolarity.UnknownIonizationPolarity;
            var polaritySection = FindSection("Experimental Instrument Parameters");
            if (polaritySection != null)
                result = ParsePolarityLine(polaritySection, experimentPolarity);
            return result;
        }

        /// <summary>
        /// Positive patterns are tested first, so a token holding both + and - counts as positive;
        /// a token matching neither keeps the default.
        /// </summary>
        private static IonizationPolarity ParsePolarityLine(IEnumerable<string> section, IonizationPolarity defaultPolarity)
        {
            var positivePolarityPatterns = new[] { "+", "Positive" };
            var negativePolarityPatterns = new[] { "-", "Negative" };
            var result = defaultPolarity;
            var line = FindPolarityText(section);
            if (line != null)
            {
                if (positivePolarityPatterns.Any(line.Contains))
                    result = IonizationPolarity.PositiveIonizationPolarity;
                else if (negativePolarityPatterns.Any(line.Contains))
                    result = IonizationPolarity.NegativeIonizationPolarity;
            }
            return result;
        }

        /// <summary>
        /// Takes the last whitespace-separated token of the first line that contains Polarity.
        /// Example: a line reading Polarity Positive gives Positive, which ParsePolarityLine reads
        /// as positive.
        /// </summary>
        private static string FindPolarityText(IEnumerable<string> section)
        {
            string line = null;
            var polarityLine = section.FirstOrDefault(l => l.Contains("Polarity"));
            if (polarityLine != null)
            {
                var parts = polarityLine.Split();
                line = parts[parts.Length - 1];
            }
            return line;
        }

        /// <summary>
        /// A section matches when its first line contains every required fragment; sections are
        /// only stored when non-empty, so First does not throw.
        /// </summary>
        private IEnumerable<string> FindSection(params string[] required)
        {
            return sections.FirstOrDefault(s => required.All(r => s.First().Contains(r)));
        }
    }
}
