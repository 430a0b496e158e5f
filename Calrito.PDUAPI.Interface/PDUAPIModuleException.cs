/*
 * Exception derived from PDUAPIException that can carry the ModuleData of a module; only the
 * two-argument constructor stores it, through Prepare, so Module stays unset after the
 * message-only constructor.
 */
using System.Security.Permissions;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// .NET Wrapper for PDUAPIModuleException.
    /// </summary>
    public class PDUAPIModuleException : PDUAPIException
    {   
        protected ModuleData module_;
        public ModuleData Module
        {
            get { return module_; }
        }

        private PDUAPIModuleException()
            : base()
        {
        }

        public PDUAPIModuleException(string Message)
            : base(Message)
        {
        }

        public PDUAPIModuleException(string Message, ModuleData Module)
            : base(Message)
        {
            // The base constructor has already taken the message; Prepare only stores the module.
            Prepare(Message, Module);
        }

        private void Prepare(string Message, ModuleData Module)
        {
            module_ = Module;
        }
    }
}
