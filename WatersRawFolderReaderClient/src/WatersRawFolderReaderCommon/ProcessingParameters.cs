/*
 * Bundles the lock mass and dead-time settings and converts them to a byte array and back. The
 * byte constructor reads fields in exactly the order Serialize writes them: an int version, the
 * lock mass flag and m/z, the dead-time request, the ADC flag, then Lteff, Veff and Resolution.
 * Each of these three is written as a presence flag, followed by a double only when it is set. Any
 * change to one side must be mirrored in the other.
 */
using System.IO;

namespace WatersRawFolderReaderCommon
{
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
            DeadTimeCorrection = new DeadTimeCorrectionFolderParameters();
            LockMassCorrection = new LockMassCorrectionParameters();
            var ms = new MemoryStream(parameters);
            var reader = new BinaryReader(ms);
            // The version number is read and discarded; its value is not checked.
            reader.ReadInt32();
            LockMassCorrection.DoCorrection = reader.ReadBoolean();
            LockMassCorrection.ExpectedMz = reader.ReadDouble();
            DeadTimeCorrection.UserHasRequestedDeadTimeCorrection = reader.ReadBoolean();
            DeadTimeCorrection.IsAdc = reader.ReadBoolean();
            Read(reader,DeadTimeCorrection.Lteff);
            Read(reader, DeadTimeCorrection.Veff);
            Read(reader, DeadTimeCorrection.Resolution);
        }

        public byte[] Serialize()
        {
            var ms = new MemoryStream();
            var writer = new BinaryWriter(ms);
            writer.Write(1); //version
            writer.Write(LockMassCorrection.DoCorrection);
            writer.Write(LockMassCorrection.ExpectedMz);
            writer.Write(DeadTimeCorrection.UserHasRequestedDeadTimeCorrection);
            writer.Write(DeadTimeCorrection.IsAdc);
            Write(writer, DeadTimeCorrection.Lteff);
            Write(writer, DeadTimeCorrection.Veff);
            Write(writer, DeadTimeCorrection.Resolution);
            writer.Flush();
            // GetBuffer returns the stream's whole internal buffer, which can be longer than the
            // bytes written. The reader reads only its fixed fields, so any trailing bytes are
            // ignored. With all three values set, 4+1+8+1+1+3×(1+8) = 42 bytes carry data.
            return ms.GetBuffer();
        }

        /// <summary>
        /// An unset parameter costs one flag byte; a set one costs the flag byte plus an 8-byte
        /// double.
        /// </summary>
        static void Write(BinaryWriter writer, DeadTimeCorrectionParameter<double> parameter)
        {
            writer.Write(parameter.IsSet);
            if(parameter.IsSet)
            {
                writer.Write(parameter.Value );
            }
        }
        static void Read(BinaryReader reader, DeadTimeCorrectionParameter<double> parameter)
        {
            var isSet = reader.ReadBoolean();
            if(isSet)
            {
                var value = reader.ReadDouble();
                parameter.Value = value;
            }
        }
    }
}
