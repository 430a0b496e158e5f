/*
 * Exception that a worker's DoTheWork can throw to abort; bw_DoWork catches it, stops its loop and
 * leaves the done flag unset.
 */
namespace CalveVan
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class <c>BackgroundOperationException</c> implements an exception of a background operation.
    /// </summary>
    [Serializable]
    public class BackgroundOperationException : Exception
    {
        public BackgroundOperationException()
        {}

        public BackgroundOperationException(string message)
            : base(message)
        { }

        public BackgroundOperationException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Rebuilds the exception from serialized data so the Serializable type can be
        /// deserialized.
        /// </summary>
        protected BackgroundOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    
}
