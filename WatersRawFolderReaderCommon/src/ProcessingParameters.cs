/*
 * Packs lock-mass and dead-time settings into a byte array and rebuilds them from one. Serialize
 * writes a version integer, the lock-mass flag and m/z, then the user-request and ADC flags. It
 * then writes each of Lteff, Veff and Resolution as a presence flag, followed by its double only
 * when present. The byte-array constructor reads the same fields in the same order, so the two
 * must change together.
 */
namespace WatersRawFolderReaderCommon
{
    using System.IO;

    public class ProcessingParameters
    {
        public DeadTimeCorrectionFolderParameters DeadTimeCorrection { get; private set; }
        public LockMassCorrectionParameters LockMassCorrection { get; private set; }

        public ProcessingParameters(DeadTimeCorrectionFolderParameters deadTimeCorrection, LockMassCorrectionParameters lockMassCorrection)
        {
            DeadTimeCorrection = deadTimeCorrection;
            LockMassCorrection = lockMassCorrection;
        }

        public ProcessingParameters(byte[] parameters)
        {
            this.DeadTimeCorrection = new DeadTimeCorrectionFolderParameters();
            this.LockMassCorrection = new LockMassCorrectionParameters();
            var stream = new MemoryStream(parameters);
            var reader = new BinaryReader(stream);
            // Consumed so the following reads line up with the fields Serialize writes after it.
            var version = reader.ReadInt32();

            this.LockMassCorrection.DoCorrection = reader.ReadBoolean();
            this.LockMassCorrection.ExpectedMz = reader.ReadDouble();
            this.DeadTimeCorrection.UserHasRequestedDeadTimeCorrection = reader.ReadBoolean();
            this.DeadTimeCorrection.IsAdc = reader.ReadBoolean();
            Read(reader, this.DeadTimeCorrection.Lteff);
            Read(reader, this.DeadTimeCorrection.Veff);
            Read(reader, this.DeadTimeCorrection.Resolution);
        }

        public byte[] Serialize()
        {
            var stream = new System.IO.MemoryStream();
            var writer = new System.IO.BinaryWriter(stream);
            // With BinaryWriter sizes (int 4, bool 1, double 8), the written data takes 18 bytes
            // when no parameter is set: 4+1+8+1+1+1+1+1. It takes 42 bytes when all three are set:
            // 4+1+8+1+1+3×9.
            writer.Write(1);

            writer.Write(this.LockMassCorrection.DoCorrection);
            writer.Write(this.LockMassCorrection.ExpectedMz);
            writer.Write(this.DeadTimeCorrection.UserHasRequestedDeadTimeCorrection);
            writer.Write(this.DeadTimeCorrection.IsAdc);
            Write(writer, this.DeadTimeCorrection.Lteff);
            Write(writer, this.DeadTimeCorrection.Veff);
            Write(writer, this.DeadTimeCorrection.Resolution);
            writer.Flush();
            return stream.GetBuffer();
        }

        private static void Write(BinaryWriter writer, DeadTimeCorrectionParameter<double> parameter)
        {
            writer.Write(parameter.IsSet);
            if (parameter.IsSet)
            {
                writer.Write(parameter.Value);
            }
        }

        private static void Read(BinaryReader reader, DeadTimeCorrectionParameter<double> parameter)
        {
            // A false flag leaves the holder untouched, so its IsSet stays false, as on a freshly
            // built object.
            bool parameterIsSet = reader.ReadBoolean();
            if (parameterIsSet)
            {
                parameter.Value = reader.ReadDouble();
            }
        }
    }
}
