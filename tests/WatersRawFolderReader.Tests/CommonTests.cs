/*
 * Tests the shared parameter types. One part checks how DeadTimeCorrectionFolderParameters reads
 * values and the ADC mark from instrument text and decides whether to correct. Another checks that
 * ProcessingParameters keeps set and unset values through serialization. A third checks that
 * WatersFolderPreviewInformation survives a round trip through its dictionary. ExternInf supplies
 * the instrument text as an in-memory stream, or returns none at all.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using WatersRawFolderReaderCommon;
using Xunit;

namespace WatersRawFolderReader.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Returns its text as an ASCII stream, or null when built with null text. That lets a test
        /// model a folder that has no such stream.
        /// </summary>
        private class ExternInf : IDeadTimeInstrumentInformation
        {
            private readonly string text;

            public ExternInf(string text, bool requested)
            {
                this.text = text;
                UserHasRequestedDeadTimeCorrection = requested;
            }

            public Stream CreateExternInfStream()
            {
                return text == null ? null : new MemoryStream(Encoding.ASCII.GetBytes(text));
            }

            public bool UserHasRequestedDeadTimeCorrection { get; private set; }
        }

        [Fact]
        public void ExternInfIsReadFirstMatchWinsWithEitherSeparator()
        {
            // Trace of the text: "Other 1" is ignored, and "LTEFF\t1800.5" sets Lteff despite the
            // capitals and the tab. "veff 7200" sets Veff with a space separator, and "Resolution
            // Max\t12000" sets Resolution. The later "lteff\t99" and " Veff\t1" lines leave the
            // earlier values in place.
            var parameters = new DeadTimeCorrectionFolderParameters(new ExternInf(
                "Other 1\nLTEFF\t1800.5\nlteff\t99\nveff 7200\nResolution Max\t12000\n Veff\t1\n", true));

            Assert.Equal(1800.5, parameters.Lteff.Value);
            Assert.Equal(7200, parameters.Veff.Value);
            Assert.Equal(12000, parameters.Resolution.Value);
            Assert.False(parameters.IsAdc);
            Assert.True(parameters.UserHasRequestedDeadTimeCorrection);
            Assert.True(parameters.DoDeadTimeCorrection);
        }

        [Fact]
        public void AdcMarkOrMissingStreamTurnsCorrectionOff()
        {
            // The "WatersADC" mark sets IsAdc, which turns correction off even though the user
            // asked for it. Lteff is still read, and Veff stays unset because no line names it.
            var adc = new DeadTimeCorrectionFolderParameters(new ExternInf("Lteff 1\nDetector type WatersADC card\n", true));
            Assert.True(adc.IsAdc);
            Assert.Equal(1, adc.Lteff.Value);
            Assert.False(adc.Veff.IsSet);
            Assert.False(adc.DoDeadTimeCorrection);

            // Lower-case "watersadc" does not count as the mark, so that match is case-sensitive
            // while parameter names are not.
            var lowerCase = new DeadTimeCorrectionFolderParameters(new ExternInf("watersadc\n", true));
            Assert.False(lowerCase.IsAdc);

            // With no stream at all, the folder is treated as ADC, nothing is set, and there is no
            // correction.
            var missing = new DeadTimeCorrectionFolderParameters(new ExternInf(null, true));
            Assert.True(missing.IsAdc);
            Assert.False(missing.Lteff.IsSet);
            Assert.False(missing.DoDeadTimeCorrection);

            // Without the user's request there is no correction even when the text has no ADC
            // mark.
            var notRequested = new DeadTimeCorrectionFolderParameters(new ExternInf("Lteff 1\n", false));
            Assert.False(notRequested.DoDeadTimeCorrection);
        }

        [Fact]
        public void ProcessingParametersRoundTripKeepsUnsetValuesUnset()
        {
            var deadTime = new DeadTimeCorrectionFolderParameters { UserHasRequestedDeadTimeCorrection = true, IsAdc = false };
            deadTime.Veff.Value = 7200.25;
            var lockMass = new LockMassCorrectionParameters { DoCorrection = true, ExpectedMz = 785.8426 };

            // Serializes and then rebuilds from the bytes. Only Veff was given a value, so Lteff
            // and Resolution must come back unset rather than as zero.
            var copy = new ProcessingParameters(new ProcessingParameters(deadTime, lockMass).Serialize());

            Assert.True(copy.LockMassCorrection.DoCorrection);
            Assert.Equal(785.8426, copy.LockMassCorrection.ExpectedMz);
            Assert.True(copy.DeadTimeCorrection.UserHasRequestedDeadTimeCorrection);
            Assert.False(copy.DeadTimeCorrection.IsAdc);
            Assert.False(copy.DeadTimeCorrection.Lteff.IsSet);
            Assert.True(copy.DeadTimeCorrection.Veff.IsSet);
            Assert.Equal(7200.25, copy.DeadTimeCorrection.Veff.Value);
            Assert.False(copy.DeadTimeCorrection.Resolution.IsSet);
        }

        [Fact]
        public void PreviewInformationRoundTripsThroughItsDictionary()
        {
            var deadTime = new DeadTimeCorrectionFolderParameters { IsAdc = true };
            deadTime.Lteff.Value = 1800;
            deadTime.Resolution.Value = 10000;

            // The dictionary has four entries because the unset Veff is left out. The copy below
            // restores the lock mass flag, IsAdc, Lteff and Resolution from the rest.
            var dictionary = new WatersFolderPreviewInformation(deadTime, true).ToDictionary();
            Assert.Equal(4, dictionary.Count);
            Assert.False(dictionary.ContainsKey("Veff"));

            var copy = new WatersFolderPreviewInformation(dictionary);
            Assert.True(copy.HasALockMassFunction);
            Assert.True(copy.DeadTimeParameters.IsAdc);
            Assert.Equal(1800, copy.DeadTimeParameters.Lteff.Value);
            Assert.False(copy.DeadTimeParameters.Veff.IsSet);
            Assert.Equal(10000, copy.DeadTimeParameters.Resolution.Value);

            // A dictionary holding only IsADC lacks entries that the constructor requires, so it
            // throws KeyNotFoundException. Only unset dead-time values may be absent.
            Assert.Throws<KeyNotFoundException>(() => new WatersFolderPreviewInformation(new Dictionary<string, object> { { "IsADC", false } }));
        }
    }
}
