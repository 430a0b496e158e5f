/*
 * Carries a single connection event. Each constructor sets the event type and stores one payload,
 * and every other field keeps its default value. A consumer should read EventType first and then
 * only the getter that matches it, because the getters return the stored fields without any check.
 */
using System;
using PriviNor.Utilities;

namespace PriviNor.ConnectionHandling
{
	public class ConnectionEventArgs : System.EventArgs, IDisposable
	{
		#region Internal Stuff
		private VCICommand m_command;
		private bool m_connectionStateChanged;

		/// <summary>
		/// Every constructor sets this field, and it tells which of the payload fields holds data
		/// for this instance.
		/// </summary>
		private ConnectionEventType m_eventType;
		private VCIData m_vciData;
		private uint m_errorNumber;
		private ELDAVANErrorType m_errorType;
		/// <summary>
		/// Error events and info events both store their text here, so ErrorMessage and InfoMessage
		/// return the same string.
		/// </summary>
		private string m_errorOrInfoMessage;
		private VCIBusLoad m_busLoad;
		private VCIBSCommand m_bsCommand;
		private VCIBSStatus m_bsStatus;
		private VCIBSIndication m_bsIndication;
		private VCIFileEcu m_fileEcu;
		private VCIFioRequest m_fioRequest;
		#endregion

		#region Ctor's and Dtor

		public ConnectionEventArgs(VCIFioRequest fioRequest)
		{
			m_eventType = ConnectionEventType.FIO_REQUEST;
			m_fioRequest = fioRequest;
		}

		public ConnectionEventArgs(VCIFileEcu fileEcu)
		{
			m_eventType = ConnectionEventType.FILE_ECU;
			m_fileEcu = fileEcu;
		}

		public ConnectionEventArgs(VCIBSIndication bsIndication)
		{
			// An indication is reported as BLOCKSEQUENCER_ERROR, not under a type of its own.
			m_eventType = ConnectionEventType.BLOCKSEQUENCER_ERROR;		
			m_bsIndication = bsIndication;
		}

		public ConnectionEventArgs(VCIBSStatus bsStatus)
		{
			m_eventType = ConnectionEventType.BLOCKSEQUENCER_STATUS;
			m_bsStatus = bsStatus;
		}

		public ConnectionEventArgs(VCIBSCommand bsCommand)
		{
			m_eventType = ConnectionEventType.BLOCKSEQUENCER_COMMAND;
			m_bsCommand = bsCommand;
		}

		public ConnectionEventArgs(VCIBusLoad busLoad)
		{
			m_eventType = ConnectionEventType.BUS_LOAD;
			m_busLoad = busLoad;
		}

		/// <summary>
		/// The error flag chooses the event type. For example, (type, 5, "msg", false) gives a
		/// CONNECTION_INFO event whose ErrorNumber is still 5, while passing true gives
		/// CONNECTION_ERROR.
		/// </summary>
		public ConnectionEventArgs(ELDAVANErrorType errorType, uint errorNumber, string message, bool error)
		{
			m_errorType = errorType;
			if (error)
			{
				m_eventType = ConnectionEventType.CONNECTION_ERROR;
			}
			else
			{
				m_eventType = ConnectionEventType.CONNECTION_INFO;
			}
			m_errorNumber = errorNumber;
			m_errorOrInfoMessage = message;
		}

		public ConnectionEventArgs(VCIData vciData)
		{
			m_vciData = vciData;
			m_eventType = ConnectionEventType.DATA;
		}

		/// <summary>
		/// The bool is stored as the payload, so a CONNECTION_STATE_CHANGED event can carry false
		/// as well as true.
		/// </summary>
		public ConnectionEventArgs(bool connectionStateChanged)
		{
			m_connectionStateChanged = connectionStateChanged;
			m_eventType = ConnectionEventType.CONNECTION_STATE_CHANGED;
		}

		public ConnectionEventArgs(VCICommand vciCommand)
		{
			m_command = vciCommand;
			m_eventType = ConnectionEventType.COMMAND;
		}

		#region NativeMethods

		protected virtual void Dispose(System.Boolean disposing)
		{
			if (disposing)
			{
				// Dispose managed resources
				DisposeUnsafe();
			}
		}

		/// <summary>
		/// Security wrapper for the native dispose only container.
		/// </summary>
		private void DisposeUnsafe()
		{
			// Dispose unmanaged resources
		}
		#endregion

		/// <summary>
		/// Freisetzen aller verwendeten Ressourcen.
		/// </summary>
		public void Dispose()
		{
			// Runs the disposing path, then tells the runtime that this object needs no finalizer
			// pass.
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion

		#region Getter
		public ConnectionEventType EventType
		{
			get
			{
				return m_eventType;
			}
		}

		public VCICommand VCICommand
		{
			get
			{
				return m_command;
			}
		}

		public bool ConnectionStateChanged
		{
			get
			{
				return m_connectionStateChanged;
			}
		}

		public VCIData VCIData
		{
			get
			{
				return m_vciData;
			}
		}

		/// <summary>
		/// Stays zero unless the error/info constructor built this instance.
		/// </summary>
		public uint ErrorNumber
		{
			get
			{
				return m_errorNumber;
			}
		}

		public ELDAVANErrorType ErrorType
		{
			get
			{
				return m_errorType;
			}
		}

		/// <summary>
		/// Use this getter when EventType is CONNECTION_ERROR.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return m_errorOrInfoMessage;
			}
		}

		/// <summary>
		/// Use this getter when EventType is CONNECTION_INFO. It returns the same field as
		/// ErrorMessage.
		/// </summary>
		public string InfoMessage
		{
			get
			{
				return m_errorOrInfoMessage;
			}
		}

		public VCIBusLoad BusLoad
		{
			get
			{
				return m_busLoad;
			}
		}

		public VCIBSCommand BSCommand
		{
			get
			{
				return m_bsCommand;
			}
		}

		public VCIBSStatus BSStatus
		{
			get
			{
				return m_bsStatus;
			}
		}

		public VCIBSIndication BSIndication
		{
			get
			{
				return m_bsIndication;
			}
		}

		public VCIFileEcu FileEcu
		{
			get
			{
				return m_fileEcu;
			}
		}

		public VCIFioRequest FioRequest
		{
			get
			{
				return m_fioRequest;
			}
		}
		#endregion
	}
}
