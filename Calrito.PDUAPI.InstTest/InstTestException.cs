/*
 * Builds the exception the installation test throws. Every constructor except the parameterless
 * one stores an eInternalTestResult in Data under the key "Result", which callers read back to
 * choose how to continue. The constructor that takes a D-PDU API error event maps that code to a
 * result and also keeps the raw code and its extra info in Data.
 */
using System;

namespace Calrito.PDUAPI.InstTest
{
	internal class InstTestException : System.ApplicationException
	{
		public InstTestException() :
			base("Unknown InstTestException")
		{
		}

		public InstTestException(string message, eInternalTestResult result)
			: base(message)
		{
			prepareException(message, result);
		}

		public InstTestException(string message, eInternalTestResult result, Exception inner)
			: base(message, inner)
		{
			prepareException(message, result);
		}

		/// <summary>
		/// The result comes from the mapping below, and the raw error code and extra info are kept
		/// for diagnosis.
		/// </summary>
		public InstTestException(string message, Interface.T_PDU_ERR_EVT errorCode, UInt32 extraErrorInfo)
			: base(message)
		{
			prepareException(message, mapErrorEventToTestResult(errorCode));
			Data.Add("PDUAPI.Interface.T_PDU_ERR_EVT", errorCode);
			Data.Add("PDUAPI.Interface.ExtraErrorInfo", extraErrorInfo);
		}


		// Member
		private eInternalTestResult mapErrorEventToTestResult(Interface.T_PDU_ERR_EVT errorCode)
		{
			// Groups the API error events into test results, so bus, protocol, timeout, link-loss
			// and hardware faults each get their own class. Any code not listed becomes
			// UnknownErrorFromDPDUapi.
			switch (errorCode)
			{
				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_FRAME_STRUCT:
				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_TESTER_PRESENT_ERROR:
				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_RX_ERROR:
				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_TX_ERROR:
					return eInternalTestResult.BusError;

				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_INIT_ERROR:
				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_PROT_ERR:
				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_RSC_LOCKED:
					return eInternalTestResult.ProtocolError;

				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_RX_TIMEOUT:
					return eInternalTestResult.NoResponse;

				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_LOST_COMM_TO_VCI:
					return eInternalTestResult.NoResponseFromProtocolModule;

				case Interface.T_PDU_ERR_EVT.PDU_ERR_EVT_VCI_HARDWARE_FAULT:
					return eInternalTestResult.ProtocolModuleHardwareFault;

				default:
					return eInternalTestResult.UnknownErrorFromDPDUapi;
			}
		}

		protected void prepareException(string message, eInternalTestResult result)
		{
			// Data.Add throws if "Result" already exists, so this must run only once per
			// exception; each constructor calls it at most once.
			Data.Add("Result", result);
		}


	}
}
