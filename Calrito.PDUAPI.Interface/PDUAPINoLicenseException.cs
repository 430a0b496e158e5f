using System.Security.Permissions;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// .NET wrapper for PDUAPINoLicenseException.
    /// </summary>
    public class PDUAPINoLicenseException : PDUAPIException
    {
        /// <summary>
        /// The private parameterless constructor forces callers to supply a message.
        /// </summary>
        private PDUAPINoLicenseException()
            : base()
        {
        }
        /// <summary>
        /// Create a new exception by given a message
        /// </summary>
        /// <param name="Message">message defining the problem</param>
        public PDUAPINoLicenseException(string Message)
            : base(Message)
        {
        }
    }
}
