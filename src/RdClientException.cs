/*
 * An exception type for the client with no state of its own; each constructor passes its arguments
 * on to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace RdClient
{
    [Serializable]
    public class RdClientException : Exception
    {
        public RdClientException()
        {
        }
        public RdClientException(string message)
            : base(message)
        {
        }
        public RdClientException(string message, Exception exception)
            : base(message, exception)
        {
        }
        /// <summary>
        /// Lets the formatter rebuild an instance from serialized data.
        /// </summary>
        protected RdClientException(SerializationInfo serialinfo, StreamingContext context)
            : base(serialinfo, context)
        {
        }
    }
}
