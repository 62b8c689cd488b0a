/*
 * Signals a peak model added out of m/z order; OrderedPeakModelList.Add throws it. The protected
 * constructor lets this serializable exception be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace WatersRawFolderReaderService
{
    [Serializable]
    public class MZOrderArgumentException : ArgumentException
    {
        public MZOrderArgumentException()
            : base()
        {
        }

        public MZOrderArgumentException(string message)
            : base(message)
        {
        }

        public MZOrderArgumentException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected MZOrderArgumentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
