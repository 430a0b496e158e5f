using System.Security.Permissions;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// .NET wrapper for PDUAPIAccessException.
    /// </summary>
    public class PDUAPIAccessException : PDUAPIException
    {
        /// <summary>
        /// The private parameterless constructor forces callers to supply a message.
        /// </summary>
        private PDUAPIAccessException()
            : base()
        {
        }
        /// <summary>
        /// Create a new exception by given a message
        /// </summary>
        /// <param name="Message">message defining the problem</param>
        public PDUAPIAccessException(string Message)
            : base(Message)
        {
        }
    }
}
