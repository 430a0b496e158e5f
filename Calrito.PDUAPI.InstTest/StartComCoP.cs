/*
 * Creates the start-communication primitive, either with no payload or with a copied one, and with
 * default control data that callers such as SetUpStartComCoP then adjust.
 */
using System;
using System.Collections.Generic;
using Calrito.PDUAPI.Interface;

// ComPrimitive Type PDU_COPT_STARTCOMM
namespace Calrito.PDUAPI.InstTest
{
    internal class StartComCoP : ComPrimitive
    {
        // Constructors
        public StartComCoP()
            : base(T_PDU_COPT.PDU_COPT_STARTCOMM)
        {
            OnConstructCoP(null);
        }
        public StartComCoP(byte[] data)
            : base(T_PDU_COPT.PDU_COPT_STARTCOMM)
        {
            OnConstructCoP(data);
        }

        protected virtual void OnConstructCoP(byte[] data)
        {
            ctrl_ = new CoPCtrlData(0, 1, 1, T_PDU_TX_FLAG.PDU_TX_NO_FLAGS, null);
            if (null != data)
            {
                data_ = new byte[data.Length];
                // The array is copied, so the caller may reuse its own array afterwards.
                data.CopyTo(data_, 0);
            }
        }
    }
}
