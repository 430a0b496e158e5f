/*
 * Exception types for the PDU API wrapper: a base type, one that carries a T_PDU_ERROR result
 * code, and one for module resource problems built on PDUAPIModuleException.
 */
using System;

namespace Calrito.PDUAPI.Interface
{
	public class PDUAPIException: ApplicationException
	{
		public PDUAPIException() : base("Unknown PDUAPIException")
		{}

		public PDUAPIException(string message) : base(message)
		{}

		public PDUAPIException(string message, System.Exception inner) : base(message, inner)
		{}

	}

	public class PDUAPIResultException: PDUAPIException
	{
		protected T_PDU_ERROR result_;
		public T_PDU_ERROR Result
		{
			get
			{
				return result_;
			}
		}

		/// <summary>
		/// Private, so every result exception has to be created with a message.
		/// </summary>
		private PDUAPIResultException()
		{
		}

		/// <summary>
		/// result_ is still unassigned here, so Prepare stores the default T_PDU_ERROR value and
		/// Result reports that value.
		/// </summary>
		public PDUAPIResultException(string Message) : base(Message)
		{
			Prepare(Message, result_);
		}

		public PDUAPIResultException(string Message, T_PDU_ERROR Result) : base(Message)
		{
			Prepare(Message, Result);
		}

		private void Prepare(string Message, T_PDU_ERROR Result)
		{
			this.result_ = Result;
		}
	}

    public class PDUAPIModuleResourceException : PDUAPIModuleException
    {
        /// <summary>
        /// Protected, with a fixed placeholder message, so code outside the class hierarchy must
        /// supply its own message.
        /// </summary>
        protected PDUAPIModuleResourceException() : base("Don't use")
        {
        }

        public PDUAPIModuleResourceException(string Message) : base(Message)
        {
        }

        public PDUAPIModuleResourceException(string Message, ModuleData Module) : base(Message, Module)
        {
        }
    }
}
