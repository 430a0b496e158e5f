/*
 * Creates a send-and-receive primitive with fixed default control data and a private copy of its
 * payload.
 */
using System;
using System.Collections.Generic;
using Calrito.PDUAPI.Interface;

// ComPrimitive Type PDU_COPT_SENDRECV
namespace Calrito.PDUAPI.InstTest
{
	internal class SendReceiveCoP : ComPrimitive
	{
		// Constructors
		public SendReceiveCoP(byte[] data)
			:base(T_PDU_COPT.PDU_COPT_SENDRECV)
		{
			OnConstructCoP(data);
		}


		protected virtual void OnConstructCoP(byte[] data)
		{
			// A null payload leaves data_ unset. Otherwise the copy keeps later changes to the
			// caller's array out of the primitive.
			ctrl_ = new CoPCtrlData(0, 1, 1, T_PDU_TX_FLAG.PDU_TX_NO_FLAGS, null);
			if (null != data)
			{
				data_ = new byte[data.Length];
				data.CopyTo(data_, 0);
			}
		}
	}
}
