/*
 * An exception type with the four standard constructors, marked serializable so it can cross
 * boundaries that serialize exceptions.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Thrown when the reader service process cannot be started or reached.
    /// </summary>
    [Serializable]
    public class RemoteServerFaileToStartException : Exception
    {
        public RemoteServerFaileToStartException()
        {
        }

        public RemoteServerFaileToStartException(string message)
            : base(message)
        {
        }

        public RemoteServerFaileToStartException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The serializer rebuilds the exception through this constructor; without it, reading a
        /// serialized instance fails.
        /// </summary>
        protected RemoteServerFaileToStartException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
