/*
 * Waiter whose wait ends when a reported status equals either of two fixed status codes, using the
 * given timeout in milliseconds.
 */
using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.InstTest
{
    public class CoPDoneWaiter : Waiter
    {
        public CoPDoneWaiter(int timeout)
        {
            statusCondition_ = StatusDoneCondition;
            timeOut_         = timeout;
        }

        protected bool StatusDoneCondition(T_PDU_STATUS status)
        {
            return ((((int)status) == 0x8012) ||
                    (((int)status) == 0x8013));
        }
    }
}
